// The start: builds the game's scene as the engine would load it, then goes online as a user
// would, against the Photon server stand-in holding one open room.
using System;
using GaldaRa;
using UnityEngine;

/// <summary>
/// What the game's scene holds, built as the engine loads a scene: objects inactive, their
/// components added and references set, then activated.
/// </summary>
public class Scene
{
	public readonly Manager manager;
	public readonly ConnectPanel connectPanel;
	public readonly NetworkPanel networkPanel;
	public readonly Camera uiCamera;

	public Scene()
	{
		GameObject managerObject = Root("Manager");
		manager = managerObject.AddComponent<Manager>();
		manager.networkManager = managerObject.AddComponent<NetworkManager>();
		manager.taskManager = managerObject.AddComponent<TaskManager>();
		manager.gameLogic = managerObject.AddComponent<GameLogic>();

		GameObject networkObject = Root("Network");
		manager.network = networkObject.AddComponent<NetworkGame>();
		networkObject.AddComponent<AutoQualityChooser>();

		GameObject mainCamera = Root("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();

		GameObject uiRoot = Root("UI Root");
		uiCamera = uiRoot.AddComponent<Camera>();
		GUIGameLogic gui = manager.guiGameLogic = uiRoot.AddComponent<GUIGameLogic>();
		manager.guiCurrentLogic = gui;
		gui.LbReward = Child("LbReward", uiRoot).AddComponent<UILabel>();

		gui.pnNetwork = Child("PnNetwork", uiRoot);
		networkPanel = gui.pnNetwork.AddComponent<NetworkPanel>();
		networkPanel.PnNetwork = gui.pnNetwork.AddComponent<UIPanel>();
		networkPanel.LbWifiTest = Child("LbWifiTest", gui.pnNetwork).AddComponent<UILabel>();
		networkPanel.LbDeviceTest = Child("LbDeviceTest", gui.pnNetwork).AddComponent<UILabel>();
		networkPanel.LbLatencyTest = Child("LbLatencyTest", gui.pnNetwork).AddComponent<UILabel>();
		networkPanel.LbBack = Child("LbBack", gui.pnNetwork).AddComponent<UILabel>();
		networkPanel.LbResume = Child("LbResume", gui.pnNetwork).AddComponent<UILabel>();
		networkPanel.defaultColor = Color.white;
		networkPanel.validColor = Color.green;
		networkPanel.invalidColor = Color.red;

		gui.pnChat = Child("PnChat", uiRoot);
		gui.pnChat.AddComponent<ChatPanel>().LbChat = gui.pnChat.AddComponent<UILabel>();

		GameObject connectObject = Child("PnConnect", uiRoot);
		connectPanel = connectObject.AddComponent<ConnectPanel>();
		connectPanel.IpPlayername = connectObject.AddComponent<UIInput>();

		gui.ui3DRoot = Root("UI3D Root");
		Child("Camera", gui.ui3DRoot).AddComponent<Camera>();

		foreach (GameObject root in new[] { managerObject, networkObject, mainCamera, uiRoot, gui.ui3DRoot })
			root.SetActive(true);
	}

	public static GameObject Root(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	public static GameObject Child(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		return go;
	}
}

public static class Program
{
	public static void Main()
	{
		Scene scene = new Scene();
		PhotonServer.rooms.Add(new RoomInfo("Highway"));
		Engine.Step();

		scene.connectPanel.IpPlayername.value = "Driver";
		scene.connectPanel.OnChange();

		bool joined = false;
		NetworkPanel panel = scene.networkPanel;
		panel.Show(() => joined = true);
		panel.StartConnectingProcess();
		for (int frame = 0; frame < 300 && !joined && !panel.LbBack.gameObject.activeSelf; frame++)
			Engine.Step();

		Console.WriteLine("Wi-Fi: " + Passed(panel, panel.LbWifiTest) + ", device: " + Passed(panel, panel.LbDeviceTest) + ", connection: " + Passed(panel, panel.LbLatencyTest));
		Console.WriteLine("Panel says: " + panel.LbResume.text + (panel.LbBack.gameObject.activeSelf ? " [Back]" : ""));
		Console.WriteLine("Online name: " + PhotonNetwork.player.name);
		Console.WriteLine("Joined room: " + joined + ", level loaded: " + PhotonNetwork.loadedLevel);
	}

	static string Passed(NetworkPanel panel, UILabel check)
	{
		return check.color.Equals(panel.validColor) ? "passed" : check.color.Equals(panel.invalidColor) ? "failed" : "not checked";
	}
}
