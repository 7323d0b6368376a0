/*
 * Adds the stored amount to the "credits" balance and then tells the current GUI logic that this
 * reward was claimed.
 */
using UnityEngine;

public class RewardCredit : RewardItem
{
	public RewardCredit(int creditAmount)
	{
		rewardAmount = creditAmount;
	}
	public override void GiveReward()
	{
		Unibiller.CreditBalance("credits", rewardAmount);
		
		MySingleton<Manager>.Instance.guiCurrentLogic.OnRewardClaimed(this);
	}
}
