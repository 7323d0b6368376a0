using UnityEngine;

/// <summary>
/// The workshop screen, where the car's colour is chosen.
/// </summary>
public class GUIWorkshopLogic : GUILogic
{
	public Color color = Color.white;

	public void SaveColor()
	{
		SettingsManager.SetWorkshopColor(color);
	}

	public void BackToDriving()
	{
		Manager.Instance.guiCurrentLogic = Manager.Instance.guiGameLogic;
		NGUITools.SetActive(Manager.Instance.guiGameLogic.gameObject, true);
		NGUITools.SetActive(gameObject, false);
	}
}
