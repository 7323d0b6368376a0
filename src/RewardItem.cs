/*
 * Base for rewards, holding an amount plus a GiveReward that concrete subclasses must implement.
 */
using UnityEngine;

public abstract class RewardItem : IRewardItem {
	public int rewardAmount;
	public abstract void GiveReward();

}
