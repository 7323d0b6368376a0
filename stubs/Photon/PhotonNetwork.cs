// Stand-in for the Photon networking plug-in: PhotonNetwork over an in-process server
// (PhotonServer). Callbacks go by name to every active MonoBehaviour on the next frame, as
// answers from a real server would arrive later.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PhotonNetwork
{
	static readonly List<(string message, object argument)> callbacks = new List<(string, object)>();
	static bool _connected;
	internal static RoomInfo room;

	public static PhotonPlayer player { get; private set; } = new PhotonPlayer(-1, "");
	public static bool offlineMode { get; set; }
	public static bool connected => offlineMode || _connected;
	public static bool inRoom => room != null;
	public static bool NetworkStatisticsEnabled { get; set; }
	public static double time => Time.time;

	/// <summary>Stand-in only: the level last asked for by LoadLevel, -1 before.</summary>
	public static int loadedLevel { get; private set; } = -1;

	public static PhotonPlayer[] playerList => room == null ? new[] { player } : new[] { player }.Concat(room.players).ToArray();

	/// <summary>Leaves offline mode; the server accepts, refuses or is full.</summary>
	public static void ConnectUsingSettings(string gameVersion)
	{
		offlineMode = false;
		if (PhotonServer.refuseConnection)
			Callback("OnFailedToConnectToPhoton");
		else if (PhotonServer.clientLimitReached)
			Callback("OnPhotonMaxCccuReached");
		else
		{
			_connected = true;
			Callback("OnJoinedLobby");
		}
	}

	public static void Disconnect()
	{
		offlineMode = _connected = false;
		room = null;
		player.ID = -1;
		Callback("OnDisconnectedFromPhoton");
	}

	public static int GetPing() => PhotonServer.ping;

	public static RoomInfo[] GetRoomList() => _connected ? PhotonServer.rooms.ToArray() : new RoomInfo[0];

	public static void JoinRandomRoom()
	{
		RoomInfo[] open = PhotonServer.rooms.Where(r => r.open).ToArray();
		if (!_connected || open.Length == 0)
		{
			Callback("OnPhotonRandomJoinFailed");
			return;
		}
		room = open[UnityEngine.Random.Range(0, open.Length)];
		player.ID = room.players.Select(p => p.ID).DefaultIfEmpty(0).Max() + 1;
		Callback("OnJoinedRoom");
	}

	public static void LeaveRoom()
	{
		if (room == null)
			return;
		room = null;
		player.ID = -1;
		Callback("OnLeftRoom");
	}

	public static void LoadLevel(int level) => loadedLevel = level;

	public static void DestroyPlayerObjects(int playerId)
	{
		foreach (PhotonView view in Engine.objects.ToArray().SelectMany(g => g.GetComponents<PhotonView>()))
			if (view.owner != null && view.owner.ID == playerId)
				Object.Destroy(view.gameObject);
	}

	internal static void Callback(string message, object argument = null) => callbacks.Add((message, argument));

	internal static void Dispatch()
	{
		var due = callbacks.ToArray();
		callbacks.Clear();
		foreach (var (message, argument) in due)
			foreach (MonoBehaviour m in Engine.Behaviours())
				if (Engine.Runs(m))
					Engine.Call(m, message, argument);
	}

	internal static void Reset()
	{
		callbacks.Clear();
		_connected = offlineMode = NetworkStatisticsEnabled = false;
		room = null;
		player = new PhotonPlayer(-1, "");
		loadedLevel = -1;
		PhotonServer.rooms.Clear();
		PhotonServer.ping = 50;
		PhotonServer.refuseConnection = PhotonServer.clientLimitReached = false;
	}
}

/// <summary>Stand-in only: the in-process server that the example and tests drive.</summary>
public static class PhotonServer
{
	public static readonly List<RoomInfo> rooms = new List<RoomInfo>();
	public static int ping = 50;
	public static bool refuseConnection;
	public static bool clientLimitReached;

	public static void PlayerJoins(PhotonPlayer player)
	{
		PhotonNetwork.room.players.Add(player);
		PhotonNetwork.Callback("OnPhotonPlayerConnected", player);
	}

	public static void PlayerLeaves(PhotonPlayer player)
	{
		PhotonNetwork.room.players.Remove(player);
		PhotonNetwork.Callback("OnPhotonPlayerDisconnected", player);
	}

	/// <summary>Carries one state update: the sender's view writes it, the receiver's reads it.</summary>
	public static void Synchronize(PhotonView sender, PhotonView receiver)
	{
		PhotonMessageInfo info = new PhotonMessageInfo(PhotonNetwork.time);
		PhotonStream stream = new PhotonStream(true, null);
		Serialize(sender, stream, info);
		Serialize(receiver, new PhotonStream(false, stream.ToArray()), info);
	}

	static void Serialize(PhotonView view, PhotonStream stream, PhotonMessageInfo info)
	{
		foreach (MonoBehaviour m in view.GetComponents<MonoBehaviour>())
			Engine.Call(m, "OnPhotonSerializeView", stream, info);
	}
}
