using System;
using UnityEngine;

namespace GaldaRa.Network
{
	/// <summary>
	/// Reports joining, failing to join and leaving a room through OnEventHandler.
	/// </summary>
	public class RoomMaker : MonoBehaviour
	{
		public event EventHandler<RoomMakerEventArgs> OnEventHandler;

		public bool inRoom
		{
			get { return PhotonNetwork.inRoom; }
		}

		public void LeaveRoom()
		{
			PhotonNetwork.LeaveRoom();
		}

		void OnJoinedRoom()
		{
			Raise(RoomMakerEventType.Joined);
		}

		void OnPhotonRandomJoinFailed()
		{
			Raise(RoomMakerEventType.Fail);
		}

		void OnLeftRoom()
		{
			Raise(RoomMakerEventType.Leave);
		}

		private void Raise(RoomMakerEventType type)
		{
			if (OnEventHandler != null)
				OnEventHandler(this, RoomMakerEventArgs.Factory(type));
		}
	}
}
