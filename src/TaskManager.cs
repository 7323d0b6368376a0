using UnityEngine;

/// <summary>
/// Responsable de guardar las tareas que dan Reward
/// 
/// Listado de tareas:
/// 1. Recorrer 25 km -> Reward 100 credits/monedas
/// 2. 60 min de juego -> Reward 50 credits/monedas
/// 3. 5 días -> Cool car awarded
///    El valor de las monedas aumenta cada día seguido que se juega.
/// </summary>
public class TaskManager : MonoBehaviour
{
	/// <summary>
	/// Seconds between saves once the save loop runs; also the first call is immediate because
	/// InvokeRepeating gets a zero delay.
	/// </summary>
	public const float TIME_FOR_SAVE_REWARDS = 2;

	public const int DISTANCE_25KM_REWARD = 100;
	/// <summary>
	/// Distance target in metres, so 25 km is 25000.
	/// </summary>
	public const float DISTANCE_25KM_TARGET = 25*1000; //25 km target

	public const int HOUR_REWARD_CREDITS = 50; //50 CREDITS
	public const float SECONDS_HOUR_REWARD_TARGET = 60*60; //60 minutes  x 60 seconds = 3600 " "

	public const int DAILY_REWARD_CREDITS_DAY_1 = 50;
	public const int DAILY_REWARD_CREDITS_DAY_2 = 100;
	public const int DAILY_REWARD_CREDITS_DAY_3 = 150;
	public const int DAILY_REWARD_CREDITS_DAY_4 = 300;
	public const int DAILY_REWARD_CREDITS_DAY_5_MIN = 500;
	public const int DAILY_REWARD_CREDITS_DAY_5_MAX = 700;

	public const float HOURS_DAILY_REWARD_TARGET = 24;
	public const int NUM_DAYS_FOR_DAILY_REWARDS = 5;

	public InfoCar dailyRewardCar;

	public enum TaskId
	{
		None = 0,
		keyTaskDistance1 = 1,
		WatchVideoForPaintjob = 10,
		WatchVideoForCredits = 11,
		keyTaskHourReward = 12,
		keyTaskDailyReward = 13
	}

	public Task taskDistance1;
	public Task taskWatchVideoForPaint;
	public Task taskWatchVideoForCredits;

	//Tarea Hora jugada 
	public Task taskHour; //50 monedas
	public Task taskDaily;
	//Class variables
	public TaskId taskId;

	// Use this for initialization
	void Start()
	{
		LoadAllTasks();
	}

	private void LoadAllTasks()
	{
		taskDistance1 = new Task(TaskId.keyTaskDistance1.ToString(), DISTANCE_25KM_TARGET, new RewardCredit(DISTANCE_25KM_REWARD));
		// Load runs SetProgress, so a saved value already at target announces the task finished
		// during loading.
		taskDistance1.Load();  //Load and execute

		// Video tasks are never loaded or saved, so their progress lives only in memory.
		taskWatchVideoForPaint = new Task(TaskId.WatchVideoForPaintjob.ToString(), new RewardPaintjob());

		taskWatchVideoForCredits = new Task(TaskId.WatchVideoForCredits.ToString(), new RewardCredit(75));

		taskHour = new Task(TaskId.keyTaskHourReward.ToString(), SECONDS_HOUR_REWARD_TARGET , new RewardCredit(HOUR_REWARD_CREDITS));
		taskHour.Load();

		taskDaily = InitTaskDaily();
		taskDaily.Load();
	}

	public Task InitTaskDaily()
	{
		//Day :
		int day = SettingsManager.GetDayForDailyReward() % NUM_DAYS_FOR_DAILY_REWARDS;

		//Amount credits
		int rewardCredits = 0;
		switch (day)
		{
			case (0):
				rewardCredits = DAILY_REWARD_CREDITS_DAY_1;
				break;
			case (1):
				rewardCredits = DAILY_REWARD_CREDITS_DAY_2;
				break;
			case (2):
				rewardCredits = DAILY_REWARD_CREDITS_DAY_3;
				break;
			case (3):
				rewardCredits = DAILY_REWARD_CREDITS_DAY_4;
				break;
			case (4):
				//Day 5 -> First time Car , After credits
				if (SettingsManager.GetBool("keyFirstTimeLastDayDayliReward", true))
				{
					return new Task(TaskId.keyTaskDailyReward.ToString(), new RewardCar(dailyRewardCar));
				}
				else
				{
					rewardCredits = DAILY_REWARD_CREDITS_DAY_5_MIN;
				}
				break;
		}
		
		// Days 0 to 3 and a non-first fifth day fall through to a credit reward built here.
		return new Task(TaskId.keyTaskDailyReward.ToString(), new RewardCredit(rewardCredits));
	}

	public void SaveAllTasks()
	{
		taskDistance1.Save();
		taskHour.Save();
		taskDaily.Save();
	}

	private void OnEnable()
	{
		// Start and OnEnable both rebuild every task, so reloading replaces the task objects and
		// any unsaved progress.
		LoadAllTasks();
	}

	private void OnDisable()
	{
		// Stops the repeating save before the final one so it does not keep running while
		// disabled.
		CancelInvoke("SaveAllTasks");
		SaveAllTasks();
	}

	public void StartingSaveDataRewardsLoop()
	{
		InvokeRepeating("SaveAllTasks", 0, TIME_FOR_SAVE_REWARDS);
	}

	public void CancelSaveDataRewardsLoop()
	{
		CancelInvoke("SaveAllTasks");
	}

	/// <summary>
	/// Retorna la tarea de acuerdo a id
	/// </summary>
	/// <param name="taskId"></param>
	/// <returns></returns>
	public Task GetTask(TaskId taskId)
	{
		
		switch (taskId)
		{
			case TaskId.keyTaskDistance1:
				return taskDistance1;
			
			case TaskId.WatchVideoForCredits:
				return taskWatchVideoForCredits;

			case TaskId.WatchVideoForPaintjob:
				return taskWatchVideoForPaint;

			case TaskId.keyTaskHourReward:
				return taskHour;
				
			case TaskId.keyTaskDailyReward:
				return taskDaily;
				
			default:
				Debug.LogError("Attempted to get an inexistent task.");
				return null;
		}

		
	}

	/// <summary>
	/// Se llama desde el task
	/// Esta función llama a un método de guiCurrentLogic para que muestre una ventanita informando de que
	/// se ha completado la task.
	/// De esta forma se le informa al manager de que la tarea ha sido completada con éxito.
	/// </summary>
	/// <param name="finishedTask"></param>
	public void OnTaskFinished(Task finishedTask)
	{
		// Called by Task once it reaches its target; the current screen decides how to announce
		// it.
		MySingleton<Manager>.Instance.guiCurrentLogic.OnTaskFinished(finishedTask);
	}

	public bool HasCompletedTasks() {
		if (taskDistance1.IsComplete() || taskHour.IsComplete() || taskDaily.IsComplete()) {
			return true;
		}
		return false;
	}
}
