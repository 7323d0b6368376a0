using UnityEngine;

public class RewardPaintjob : RewardItem {

	public RewardPaintjob() {
	}

	public override void GiveReward() {
		//Solo si estamos en el workshop guardamos el color
		GUIWorkshopLogic workshop = MySingleton<Manager>.Instance.guiCurrentLogic as GUIWorkshopLogic;
		// Paint jobs only apply on the workshop screen; elsewhere nothing is given.
		if (workshop != null) {
			// Colour is saved before leaving the workshop.
			workshop.SaveColor();
			workshop.BackToDriving();
		} else {
			Debug.LogError("Paintjobs can only be given in the workshop.");
		}
	}
}
