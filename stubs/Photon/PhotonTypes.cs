// Stand-in for the Photon networking plug-in's players, views, streams and rooms.
using System.Collections.Generic;
using UnityEngine;

namespace ExitGames.Client.Photon
{
	/// <summary>A missing key reads as null.</summary>
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get => TryGetValue(key, out object value) ? value : null;
			set => base[key] = value;
		}
	}
}

public class PhotonPlayer
{
	public PhotonPlayer(int id, string name)
	{
		ID = id;
		this.name = name;
	}

	public int ID { get; internal set; }
	public string name { get; set; }
	public ExitGames.Client.Photon.Hashtable customProperties { get; } = new ExitGames.Client.Photon.Hashtable();

	public void SetCustomProperties(ExitGames.Client.Photon.Hashtable properties)
	{
		foreach (var pair in properties)
			customProperties[pair.Key] = pair.Value;
	}
}

public enum ViewSynchronization { Off, ReliableDeltaCompressed, Unreliable, UnreliableOnChange }

public class PhotonView : MonoBehaviour
{
	public int viewID;
	public PhotonPlayer owner = PhotonNetwork.player;
	public ViewSynchronization synchronization = ViewSynchronization.UnreliableOnChange;
	public object[] instantiationData;

	public bool isMine => owner == PhotonNetwork.player;
}

public class PhotonMessageInfo
{
	public readonly double timestamp;
	public PhotonMessageInfo(double timestamp) { this.timestamp = timestamp; }
}

public class PhotonStream
{
	readonly List<object> data;
	int read;

	public PhotonStream(bool write, object[] incomingData)
	{
		isWriting = write;
		data = incomingData == null ? new List<object>() : new List<object>(incomingData);
	}

	public bool isWriting { get; }
	public void SendNext(object obj) => data.Add(obj);
	public object ReceiveNext() => data[read++];
	public object[] ToArray() => data.ToArray();

	public void Serialize(ref Vector3 value)
	{
		if (isWriting) SendNext(value); else value = (Vector3)ReceiveNext();
	}

	public void Serialize(ref Quaternion value)
	{
		if (isWriting) SendNext(value); else value = (Quaternion)ReceiveNext();
	}
}

public class RoomInfo
{
	public RoomInfo(string name) { this.name = name; }

	public string name { get; }
	public bool open { get; set; } = true;

	/// <summary>Stand-in only: the other players in the room.</summary>
	public readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
}
