using System;
using ExitGames.Client.Photon;
using UnityEngine;

namespace GaldaRa.Network
{
	/// <summary>
	/// Connects to Photon and reports each outcome through OnEventHandler.
	/// </summary>
	public class Connection : MonoBehaviour
	{
		// Pings above this, in milliseconds, are reported as PingRejection.
		public int _pingThreshold = 200;

		public event EventHandler<ConnectionEventArgs> OnEventHandler;

		public bool connected
		{
			get { return PhotonNetwork.connected; }
		}

		/// <summary>
		/// Publishes this build's "version" and "obsolete" flag for the other players, then connects.
		/// </summary>
		public void Connect()
		{
			Hashtable properties = new Hashtable();
			properties["version"] = SettingsManager.GetMultiplayerVersion();
			properties["obsolete"] = SettingsManager.GetIsObsolete();
			PhotonNetwork.player.SetCustomProperties(properties);
			PhotonNetwork.ConnectUsingSettings(SettingsManager.GetMultiplayerVersion().ToString());
		}

		public void Disconnect()
		{
			PhotonNetwork.Disconnect();
		}

		void OnJoinedLobby()
		{
			Raise(PhotonNetwork.GetPing() > _pingThreshold ? ConnectionEventType.PingRejection : ConnectionEventType.Success);
		}

		void OnFailedToConnectToPhoton()
		{
			Raise(ConnectionEventType.Fail);
		}

		void OnPhotonMaxCccuReached()
		{
			Raise(ConnectionEventType.MaxClientsRejection);
		}

		void OnDisconnectedFromPhoton()
		{
			Raise(ConnectionEventType.Disconnection);
		}

		private void Raise(ConnectionEventType type)
		{
			if (OnEventHandler != null)
				OnEventHandler(this, ConnectionEventArgs.Factory(type));
		}
	}
}
