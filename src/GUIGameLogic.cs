using UnityEngine;

/// <summary>
/// The driving screen.
/// </summary>
public class GUIGameLogic : GUILogic
{
	// Radar markers go here; its parent holds the UI camera.
	public GameObject pnNetwork;
	// Name tags go here; a camera is among its children.
	public GameObject ui3DRoot;
	// Holds the ChatPanel.
	public GameObject pnChat;
}
