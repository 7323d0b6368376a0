using UnityEngine;

/// <summary>
/// Holds the scene's main parts; the scene sets them.
/// </summary>
public class Manager : MySingleton<Manager>
{
	public NetworkManager networkManager;
	public NetworkGame network;
	public TaskManager taskManager;
	public GameLogic gameLogic;
	public GUIGameLogic guiGameLogic;
	// The screen shown now; it is told of finished tasks and claimed rewards.
	public GUILogic guiCurrentLogic;
}
