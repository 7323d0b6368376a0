/*
 * Drives the menu-to-online flow through the scene's panels against the scripted PhotonServer and
 * checks the outcomes: the saved player name, joining a room and loading level 2, the message
 * shown for each kind of failure, the ping recheck, teardown when a new NetworkGame appears, and
 * version and chat handling as players join and leave. Play holds the shared steps. JoinRoom adds
 * an open room and requires GoOnline to succeed. GoOnline shows the network panel with a join
 * callback, starts connecting, runs frames and reports whether the callback fired. Engine and
 * server state are static and shared, which is why parallel test runs are switched off for the
 * assembly.
 */
using GaldaRa.Network;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game as its scene and a player would.</summary>
public static class Play
{
	public static Scene Fresh()
	{
		Engine.Reset();
		Scene scene = new Scene();
		// One frame after construction lets the scene's components run their start-up before a
		// test acts on them.
		Engine.Step();
		return scene;
	}

	public static void Frames(int count, float deltaTime = 1 / 30f)
	{
		for (int i = 0; i < count; i++)
			Engine.Step(deltaTime);
	}

	public static void JoinRoom(Scene scene)
	{
		// The random join needs an open room. With only a closed one the join fails, as
		// FailedRandomJoinDisconnects shows.
		PhotonServer.rooms.Add(new RoomInfo("Highway"));
		Assert.True(GoOnline(scene));
	}

	public static bool GoOnline(Scene scene)
	{
		bool joined = false;
		scene.networkPanel.Show(() => joined = true);
		scene.networkPanel.StartConnectingProcess();
		// 150 frames at the default 1/30 s give the connection five seconds of game time to
		// finish.
		Frames(150);
		return joined;
	}
}

public class NetworkTests
{
	[Fact]
	public void ConnectPanelShowsSavedNameAndEditBecomesOnlineName()
	{
		Engine.Reset();
		SettingsManager.SetPlayername("Saved");
		// The scene is built by hand rather than with Fresh so the saved name is already in place
		// between the reset and the scene's construction.
		Scene scene = new Scene();
		Engine.Step();
		Assert.Equal("Saved", scene.connectPanel.IpPlayername.value);
		scene.connectPanel.IpPlayername.value = "Driver";
		// OnChange carries the edited value into the saved settings and onto the Photon player.
		scene.connectPanel.OnChange();
		Assert.Equal("Driver", SettingsManager.GetPlayername());
		Assert.Equal("Driver", PhotonNetwork.player.name);
	}

	[Fact]
	public void GoingOnlineJoinsRoomAndLoadsLevel2()
	{
		Scene scene = Play.Fresh();
		PhotonServer.rooms.Add(new RoomInfo("Highway"));
		Assert.True(Play.GoOnline(scene));
		Assert.True(PhotonNetwork.inRoom);
		Assert.Equal(2, PhotonNetwork.loadedLevel);
		Assert.Equal(Color.green, scene.networkPanel.LbLatencyTest.color);
		Assert.False(scene.networkPanel.LbBack.gameObject.activeSelf);
	}

	[Theory]
	[InlineData("wifi", "minimum_req_wifi")]
	[InlineData("device", "minimum_req_device")]
	[InlineData("refused", "minimum_req_connection")]
	[InlineData("full", "minimum_req_connection")]
	[InlineData("ping", "minimum_req_connection")]
	public void EachFailureShowsBackAndItsMessage(string failure, string message)
	{
		Scene scene = Play.Fresh();
		PhotonServer.rooms.Add(new RoomInfo("Highway"));
		// Each row breaks one condition: carrier data instead of a local network, 32 of graphics
		// memory, a refused connection, a full server, or a 500 ms ping. The last three rows
		// expect the same message.
		if (failure == "wifi") Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		if (failure == "device") SystemInfo.graphicsMemorySize = 32;
		PhotonServer.refuseConnection = failure == "refused";
		PhotonServer.clientLimitReached = failure == "full";
		if (failure == "ping") PhotonServer.ping = 500;
		Assert.False(Play.GoOnline(scene));
		Assert.True(scene.networkPanel.LbBack.gameObject.activeSelf);
		Assert.Equal(Localization.Get(message), scene.networkPanel.LbResume.text);
		Assert.False(PhotonNetwork.inRoom);
	}

	[Fact]
	public void PingRejectionIsRecheckedAndJoinsWhenPingIsBackUnder()
	{
		Scene scene = Play.Fresh();
		PhotonServer.rooms.Add(new RoomInfo("Highway"));
		PhotonServer.ping = 500;
		// The first PingRejection event drops the ping to 80, so a later check within the 150
		// frames passes and the room is joined.
		scene.manager.network._connection.OnEventHandler += (sender, args) =>
		{
			if (args.Type == ConnectionEventType.PingRejection) PhotonServer.ping = 80;
		};
		Assert.True(Play.GoOnline(scene));
	}

	[Fact]
	public void FailedRandomJoinDisconnects()
	{
		Scene scene = Play.Fresh();
		// The only room is closed, so the random join fails and the client ends up disconnected.
		PhotonServer.rooms.Add(new RoomInfo("Full") { open = false });
		Assert.False(Play.GoOnline(scene));
		Assert.False(PhotonNetwork.connected);
	}

	[Fact]
	public void NewSceneDestroysPlayerObjectsLeavesRoomThenDisconnects()
	{
		Scene scene = Play.Fresh();
		Play.JoinRoom(scene);
		GameObject mine = new GameObject("Mine");
		mine.AddComponent<PhotonView>();
		// Destroying the network object and adding a new NetworkGame acts as the start of a new
		// scene. The PhotonView object and the room are gone at once, before any frame runs.
		Object.Destroy(scene.manager.network.gameObject);
		new GameObject("Network").AddComponent<NetworkGame>();
		Assert.False(mine);
		Assert.False(PhotonNetwork.inRoom);
		Play.Frames(2);
		// Two frames on, the player is reset to ID -1 and offline mode is on. connected is read
		// only after offline mode is switched back off.
		Assert.Equal(-1, PhotonNetwork.player.ID);
		Assert.True(PhotonNetwork.offlineMode);
		PhotonNetwork.offlineMode = false;
		Assert.False(PhotonNetwork.connected);
	}

	[Fact]
	public void NewSceneOutsideRoomDisconnects()
	{
		Scene scene = Play.Fresh();
		// The client is connected but never joins a room, and the new NetworkGame still
		// disconnects it.
		scene.manager.network._connection.Connect();
		Play.Frames(1);
		new GameObject("Network").AddComponent<NetworkGame>();
		Assert.False(PhotonNetwork.connected);
	}

	[Fact]
	public void NewerVersionMarksObsoleteAndPlayersGetChatLines()
	{
		Scene scene = Play.Fresh();
		Play.JoinRoom(scene);
		PhotonPlayer rival = new PhotonPlayer(5, "Rival");
		// The rival's version is one above ours. The rival joins and leaves before the single
		// frame runs, and both chat lines appear, each ending in a newline.
		rival.customProperties["version"] = SettingsManager.GetMultiplayerVersion() + 1;
		PhotonServer.PlayerJoins(rival);
		PhotonServer.PlayerLeaves(rival);
		Play.Frames(1);
		Assert.True(SettingsManager.GetIsObsolete());
		Assert.Equal(SettingsManager.GetMultiplayerVersion() + 1, SettingsManager.GetNewestVersion());
		Assert.Equal("Rival joined the game\nRival left the game\n", scene.manager.guiGameLogic.pnChat.GetComponent<UILabel>().text);
	}

	[Theory]
	[InlineData(true, true)]
	[InlineData(false, false)]
	public void SameVersionPlayerPassesOnlyTrueObsolete(bool theirs, bool expected)
	{
		Scene scene = Play.Fresh();
		Play.JoinRoom(scene);
		PhotonPlayer peer = new PhotonPlayer(5, "Peer");
		// A peer on our own version passes its obsolete flag along: true makes this player
		// obsolete, and false leaves it false.
		peer.customProperties["version"] = SettingsManager.GetMultiplayerVersion();
		peer.customProperties["obsolete"] = theirs;
		PhotonServer.PlayerJoins(peer);
		Play.Frames(1);
		Assert.Equal(expected, SettingsManager.GetIsObsolete());
	}
}
