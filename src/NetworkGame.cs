/*
 * Drives the lobby-side network session. On wake it destroys objects left by the local player's
 * previous session and leaves any room or closes any connection, then it turns on Photon offline
 * mode and network statistics. It loads scene 2 once RoomMaker reports a join and disconnects on a
 * failed join or on leaving. It also compares the version numbers other players publish in their
 * custom properties so that the client can flag itself obsolete, and it posts join and leave
 * messages to the chat panel.
 */
using UnityEngine;
using System.Collections;
using GaldaRa;
using GaldaRa.Network;

[RequireComponent(typeof(Connection))]
[RequireComponent(typeof(RoomMaker))]
public class NetworkGame : MonoBehaviour
{
    [System.NonSerialized]
    public Connection _connection;
    [System.NonSerialized]
    public RoomMaker _roomMaker;

    [System.NonSerialized]
    public AutoQualityChooser _autoQualityChooser;

    void Awake()
    {
        _connection = GetComponent<Connection>();
        _roomMaker = GetComponent<RoomMaker>();
        _autoQualityChooser = GetComponent<AutoQualityChooser>();
        // A player ID above -1 means the local player still holds an ID from an earlier session,
        // so the objects it owns are removed first.
        if (PhotonNetwork.player.ID > -1)
            PhotonNetwork.DestroyPlayerObjects(PhotonNetwork.player.ID);

        // Leaving a room takes priority, because the Leave event handled below then disconnects as
        // well.
        if (_roomMaker.inRoom)
            _roomMaker.LeaveRoom();
        else if (_connection.connected)
            _connection.Disconnect();

        _roomMaker.OnEventHandler += OnRoomMakerEventHandler;
    }

    void Start()
    {
        PhotonNetwork.offlineMode = true;
        PhotonNetwork.NetworkStatisticsEnabled = true;
    }

    /// <summary>
    /// Fail and Leave both end in a disconnect, so a failed join never leaves a dangling
    /// connection.
    /// </summary>
    void OnRoomMakerEventHandler(object sender, RoomMakerEventArgs args)
    {
        switch (args.Type)
        {
            case RoomMakerEventType.Joined:
                PhotonNetwork.LoadLevel(2);
                break;
            case RoomMakerEventType.Fail:
            case RoomMakerEventType.Leave:
                _connection.Disconnect();
                break;
        }
    }

    void OnJoinedRoom()
    {
        foreach (PhotonPlayer item in PhotonNetwork.playerList)
            CheckPlayerVersionOf(item);
    }

    void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        CheckPlayerVersionOf(newPlayer);
        Manager.Instance.guiGameLogic.pnChat.GetComponent<ChatPanel>().PlayerAddMessage(newPlayer);
    }

    void CheckPlayerVersionOf(PhotonPlayer player)
    {
        ExitGames.Client.Photon.Hashtable playerHash = player.customProperties;
        object receivedVersion = playerHash.ContainsKey("version") ? playerHash["version"] : null;
		// Players whose version is missing or is not an int are ignored.
		if (receivedVersion != null && receivedVersion is int)
		{
			int receivedValue = (int)receivedVersion;
			if (SettingsManager.GetNewestVersion() < receivedValue) 
			{
				SettingsManager.SetNewestVersion(receivedValue);
				// Once set, the obsolete flag is never cleared here; a newer peer only raises the
				// stored newest version.
				if (!SettingsManager.GetIsObsolete ())
					SettingsManager.SetIsObsolete(SettingsManager.GetMultiplayerVersion() < SettingsManager.GetNewestVersion());
			}

			// A peer on the same version that reports itself obsolete passes that flag on to this
			// client.
			if (SettingsManager.GetMultiplayerVersion() == receivedValue) 
			{
				object receivedObsolete = playerHash.ContainsKey ("obsolete") ? playerHash["obsolete"] : null;
				if(receivedObsolete != null && receivedObsolete is bool) 
				{
					bool receivedBoolean = (bool)receivedObsolete;
					if(receivedBoolean)
						SettingsManager.SetIsObsolete(receivedBoolean);
				}
			}
		}
    }

    void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        Manager.Instance.guiGameLogic.pnChat.GetComponent<ChatPanel>().PlayerLeftMessage(otherPlayer);
    }
}
