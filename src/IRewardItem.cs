public interface IRewardItem
{
	void GiveReward();
}
