using UnityEngine;

/// <summary>
/// Base of the game's screens; Manager.guiCurrentLogic is the one shown.
/// </summary>
public class GUILogic : MonoBehaviour
{
	public UILabel LbReward;

	/// <summary>
	/// Gives the task's reward, then resets the task so its saved progress is not rewarded again
	/// at the next load.
	/// </summary>
	public void OnTaskFinished(Task finishedTask)
	{
		finishedTask.reward.GiveReward();
		finishedTask.Reset();
	}

	public void OnRewardClaimed(RewardItem reward)
	{
		LbReward.text = "+" + reward.rewardAmount;
	}
}
