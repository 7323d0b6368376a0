/*
 * Tests NetworkCarController by building a car the way the network instantiates one, then checking
 * what the controller does to it as a local, offline or remote car: interior and layers, chat,
 * colour, radar marker, name tag, idle timeout, pose saving and interpolation of synchronized
 * state. Car keeps a fixed order. It builds the hierarchy and adds the components first, then sets
 * the owner, view id and instantiation data on the PhotonView, and only then activates the object
 * and sends OnPhotonInstantiate.
 */
using GaldaRa.Network;
using UnityEngine;
using Xunit;

public class CarTests
{
	/// <summary>
	/// xUnit builds a new class instance for each test, so this initializer runs once per test and
	/// every test starts from Play.Fresh's reset engine and new scene.
	/// </summary>
	Scene scene = Play.Fresh();

	/// <summary>A car as the network instantiates it: built, activated, then told.</summary>
	NetworkCarController Car(PhotonPlayer owner, int viewId)
	{
		GameObject car = Scene.Root("Car");
		car.AddComponent<Rigidbody>();
		CarVisuals visuals = car.AddComponent<CarVisuals>();
		visuals.interiorRoot = Scene.Child("Interior", car);
		visuals.interiorRoot.SetActive(false);
		visuals.exteriorRoot = Scene.Child("Exterior", car);
		// Body sits on the Car layer and Glass keeps layer 0, so the first test can tell which
		// children get moved to MyCar.
		Scene.Child("Body", visuals.exteriorRoot).layer = LayerMask.NameToLayer("Car");
		Scene.Child("Glass", visuals.exteriorRoot);
		Scene.Child("Wheel", Scene.Child("ColliderMesh", car));
		car.AddComponent<CarControl>();
		NetworkCarController controller = car.AddComponent<NetworkCarController>();
		PhotonView view = car.GetComponent<PhotonView>();
		view.owner = owner;
		view.viewID = viewId;
		view.instantiationData = new object[] { 1f, 0f, 0f };
		// Only a car owned by this player is handed to the game logic, and this happens before the
		// car is activated or told it was instantiated.
		if (view.isMine)
			scene.manager.gameLogic.car = car;
		car.SetActive(true);
		car.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo(PhotonNetwork.time));
		return controller;
	}

	/// <summary>
	/// View id 7 is the number that the names Car7 and Marker#7 are later checked against.
	/// </summary>
	NetworkCarController Rival() => Car(new PhotonPlayer(2, "Rival"), 7);

	/// <summary>
	/// Passes when the two points lie within 0.01 of each other; on failure the message shows the
	/// actual point.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, actual.ToString());

	[Fact]
	public void MyCarShowsInteriorMovesCarLayersAndChatsOnline()
	{
		Play.JoinRoom(scene);
		CarVisuals visuals = Car(PhotonNetwork.player, 1).GetComponent<CarVisuals>();
		Assert.True(visuals.interiorRoot.activeSelf);
		Assert.Equal(LayerMask.NameToLayer("MyCar"), visuals.exteriorRoot.layer);
		// Child 0 is Body, which Car put on the Car layer; child 1 is Glass, which Car left on
		// layer 0.
		Assert.Equal("MyCar", LayerMask.LayerToName(visuals.exteriorRoot.transform.GetChild(0).gameObject.layer));
		Assert.Equal(0, visuals.exteriorRoot.transform.GetChild(1).gameObject.layer);
		Assert.NotNull(visuals.GetComponent<Chat>());
	}

	[Fact]
	public void OfflineCarHasNoChatAndUnconnectedCarSwitchesNetworkingOff()
	{
		// No room has been joined here, unlike in the first test, so the car gets no Chat.
		Assert.Null(Car(PhotonNetwork.player, 1).GetComponent<Chat>());
		PhotonNetwork.Disconnect();
		NetworkCarController car = Car(PhotonNetwork.player, 2);
		Assert.False(car.enabled || car.GetComponent<NetworkController>().enabled);
		Assert.Equal(ViewSynchronization.Off, car.GetComponent<PhotonView>().synchronization);
		Assert.False(car.GetComponent<CarVisuals>().interiorRoot.activeSelf);
	}

	[Fact]
	public void RemoteCarIsColouredMarkedTaggedAndNotDriven()
	{
		NetworkCarController car = Rival();
		Assert.Equal("Car7", car.name);
		Assert.Equal(Color.red, car.GetComponent<CarVisuals>().bodyColor);
		Transform marker = scene.manager.guiGameLogic.pnNetwork.transform.FindChild("Marker#7");
		Assert.Equal(0.4f, marker.GetComponent<UITexture>().color.a);
		Transform tag = scene.manager.guiGameLogic.ui3DRoot.transform.FindChild("PlayerNameMarker Rival");
		// 66 in the colour code is hex for 102, and 102 / 255 = 0.4, which is the same alpha the
		// radar marker carries.
		Assert.Equal("[c][FF000066]Rival[-][/c]", tag.GetComponentInChildren<UILabel>().text);
		// The follow target is a child of the car, not the car itself.
		Assert.Same(car.transform, tag.GetComponentInChildren<UIFollowTarget>().target.parent);
		Assert.Equal("RemotePlayer", car.transform.FindChild("ColliderMesh").GetChild(0).tag);
		Assert.False(car.GetComponent<CarControl>().enabled || car.GetComponent<CarVisuals>().enabled);
		// Both the marker and the name tag read false straight after the car is destroyed, with no
		// frame stepped in between.
		Object.Destroy(car.gameObject);
		Assert.False(marker || tag);
	}

	[Fact]
	public void RadarMarkerPointsAtCarAheadAndToTheRight()
	{
		Car(PhotonNetwork.player, 1);
		NetworkCarController car = Rival();
		Transform marker = scene.manager.guiGameLogic.pnNetwork.transform.FindChild("Marker#7");
		// My car sits at the origin facing +z. A rival 10 ahead and 3 up shows straight up on the
		// radar, and one 10 to the right shows to the right. Both land at 0.722, so height and
		// distance do not change the result. Each move needs an Engine.Step before the marker
		// follows.
		car.transform.position = new Vector3(0, 3, 10);
		Engine.Step();
		Near(new Vector3(0, 0.722f, 0), marker.position);
		car.transform.position = new Vector3(10, 0, 0);
		Engine.Step();
		Near(new Vector3(0.722f, 0, 0), marker.position);
	}

	[Fact]
	public void IdleCarLeavesRoomOncePerIdlePeriod()
	{
		Play.JoinRoom(scene);
		NetworkCarController car = Car(PhotonNetwork.player, 1);
		int timeouts = 0;
		car.onTimeoutEventHandler += () => timeouts++;
		// Sixty one-second frames leave the room joined. Within ten more, the timeout has fired
		// exactly once, and both the room and the connection are gone.
		Play.Frames(60, 1);
		Assert.True(PhotonNetwork.inRoom);
		Play.Frames(10, 1);
		Assert.Equal(1, timeouts);
		Assert.False(PhotonNetwork.inRoom || PhotonNetwork.connected);
	}

	[Fact]
	public void PoseIsSavedWhileConnected()
	{
		NetworkCarController car = Car(PhotonNetwork.player, 1);
		car.transform.position = new Vector3(5, 0, 0);
		// Each frame lasts 2.1 s. The pose at x = 5 taken while connected stays saved: after
		// Disconnect, frames with the car moved to x = 9 do not overwrite it.
		Play.Frames(1, 2.1f);
		PhotonNetwork.Disconnect();
		Play.Frames(1, 2.1f);
		car.transform.position = new Vector3(9, 0, 0);
		Play.Frames(2, 2.1f);
		Assert.Equal(new Vector3(5, 0, 0), scene.manager.networkManager.lastPositionAndRotation.position);
	}

	[Fact]
	public void RemoteCarInterpolatesWhatMyCarSendsThenEasesToNewest()
	{
		NetworkCarController mine = Car(PhotonNetwork.player, 1), remote = Rival();
		PhotonView from = mine.GetComponent<PhotonView>(), to = remote.GetComponent<PhotonView>();
		// The first sync sends my car at rest at the origin; the second sends it at x = 10 moving
		// at 2.
		PhotonServer.Synchronize(from, to);
		Engine.Step(0.1f);
		mine.transform.position = new Vector3(10, 0, 0);
		mine.rigidbody.velocity = new Vector3(2, 0, 0);
		PhotonServer.Synchronize(from, to);
		Engine.Step(0.1f);
		// 0.1 s after the newest state, the remote car is midway at 5. Each 0.04 s step then cuts
		// the remaining gap to 10 to a fifth (5, then 1, then 0.2). Velocity ends at 1.96, which
		// is 98% of the sent 2, just as the position ends at 98% of 10.
		Near(new Vector3(5, 0, 0), remote.transform.position);
		Engine.Step(0.04f);
		Near(new Vector3(9, 0, 0), remote.transform.position);
		Engine.Step(0.04f);
		Near(new Vector3(9.8f, 0, 0), remote.transform.position);
		Near(new Vector3(1.96f, 0, 0), remote.rigidbody.velocity);
	}
}
