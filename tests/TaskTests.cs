/*
 * Exercises the task manager of a fresh scene: payout of a finished distance task, progress kept
 * across a disable/enable reload, the daily reward chosen by day, lookup by id, the periodic save
 * loop, and the paintjob reward leaving the workshop screen.
 */
using UnityEngine;
using Xunit;

public class TaskTests
{
	Scene scene = Play.Fresh();

	TaskManager tasks => scene.manager.taskManager;

	[Fact]
	public void FinishedTaskCreditsRewardOnceAndStartsAgain()
	{
		// 20000 stays short of the target, so no credits are paid; the next 5000 makes 25000,
		// which pays once and resets progress to 0.
		tasks.taskDistance1.AddProgress(20000);
		Assert.Equal(0, Unibiller.GetCurrencyBalance("credits"));
		tasks.taskDistance1.AddProgress(5000);
		Assert.Equal(TaskManager.DISTANCE_25KM_REWARD, Unibiller.GetCurrencyBalance("credits"));
		Assert.Equal("+100", scene.manager.guiGameLogic.LbReward.text);
		Assert.Equal(0, tasks.taskDistance1.progress);
		// Toggling the manager off and on reloads it and must not pay the finished task again.
		tasks.enabled = false;
		tasks.enabled = true;
		Assert.Equal(TaskManager.DISTANCE_25KM_REWARD, Unibiller.GetCurrencyBalance("credits"));
	}

	[Fact]
	public void ProgressIsSavedAndLoadedAndFinishedTaskWithoutScreenStaysFinished()
	{
		// With no current screen, the finished hour task is expected to keep its target progress
		// through SetProgress(10) and the reload, and to pay nothing.
		scene.manager.guiCurrentLogic = null;
		tasks.taskHour.AddProgress(TaskManager.SECONDS_HOUR_REWARD_TARGET);
		tasks.taskHour.SetProgress(10);
		tasks.taskDistance1.AddProgress(120);
		tasks.enabled = false;
		tasks.enabled = true;
		Assert.Equal(120, tasks.taskDistance1.progress);
		Assert.Equal(TaskManager.SECONDS_HOUR_REWARD_TARGET, tasks.taskHour.progress);
		Assert.True(tasks.HasCompletedTasks());
		Assert.Equal(0, Unibiller.GetCurrencyBalance("credits"));
	}

	[Theory]
	[InlineData(1, true, 100)]
	[InlineData(4, true, 0)]
	[InlineData(9, false, 500)]
	public void DailyRewardGrowsByDayWithCarOnFifthDayFirstTime(int day, bool firstTime, int credits)
	{
		PlayerPrefs.SetInt("dailyRewardDay", day);
		PlayerPrefs.SetInt("keyFirstTimeLastDayDayliReward", firstTime ? 1 : 0);
		RewardItem reward = tasks.InitTaskDaily().reward;
		// A credits value of 0 in the data marks the car case: day 4 on a first run gives the car,
		// days 1 and 9 give 100 and 500 credits.
		Assert.IsType(credits == 0 ? typeof(RewardCar) : typeof(RewardCredit), reward);
		Assert.Equal(credits, reward.rewardAmount);
	}

	[Fact]
	public void GetTaskFindsKnownIdsOnly()
	{
		Assert.Same(tasks.taskWatchVideoForPaint, tasks.GetTask(TaskManager.TaskId.WatchVideoForPaintjob));
		Assert.Null(tasks.GetTask(TaskManager.TaskId.None));
	}

	[Fact]
	public void SaveLoopSaves()
	{
		tasks.StartingSaveDataRewardsLoop();
		tasks.taskHour.AddProgress(30);
		// One engine step lets the started loop store the hour task's 30 under its key name.
		Engine.Step();
		Assert.Equal(30, SettingsManager.GetRewardValue(TaskManager.TaskId.keyTaskHourReward.ToString()));
	}

	[Fact]
	public void PaintjobInWorkshopSavesColourAndReturnsToDrivingOnlyThere()
	{
		// Without the workshop as the current screen, no colour is stored.
		new RewardPaintjob().GiveReward();
		Assert.False(PlayerPrefs.HasKey("workshopColor"));
		GameObject screen = Scene.Root("Workshop");
		GUIWorkshopLogic workshop = screen.AddComponent<GUIWorkshopLogic>();
		workshop.color = Color.red;
		screen.SetActive(true);
		scene.manager.guiGameLogic.gameObject.SetActive(false);
		scene.manager.guiCurrentLogic = workshop;
		new RewardPaintjob().GiveReward();
		// Red is stored as an RGBA hex string, and control returns to the game screen with the
		// workshop hidden.
		Assert.Equal("FF0000FF", PlayerPrefs.GetString("workshopColor"));
		Assert.Same(scene.manager.guiGameLogic, scene.manager.guiCurrentLogic);
		Assert.True(scene.manager.guiGameLogic.gameObject.activeSelf);
		Assert.False(screen.activeSelf);
	}
}
