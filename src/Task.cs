using UnityEngine;
 
public class Task: ITask
{
	public string taskId = "None";

	private float _progress = 0;
	public float targetValue = 1;
	public RewardItem reward;

	public Task(string id, RewardItem reward) : this(id, 1, reward) {

	}

	public Task(string id, float target, RewardItem reward)
	{
		taskId = id;
		targetValue = target;
		this.reward = reward;
	}

	public float progress
	{
		get { return _progress; }

	}

	public bool IsComplete () {
		
		return _progress >= targetValue;
	}
	

	public void AddProgress(float deltaValue) {
		SetProgress(_progress+deltaValue);
	}

	public void SetProgress(float newProgress)
	{
		// Once complete, further progress is ignored, including Load or a lower value; only Reset
		// clears it.
		if (IsComplete())
		{
			//Doesn't allow the progress to reset if you reach the target first time
			return;
		}

		_progress = newProgress;
		// The finished notice is sent only when a current screen exists; otherwise completion
		// stays silent and is not re-sent later.
		if (IsComplete() && MySingleton<Manager>.Instance.guiCurrentLogic)
		{
			MySingleton<Manager>.Instance.taskManager.OnTaskFinished(this);
		}
	}
	public float GetProgress01() {
		// Fraction of the target, above 1 if progress overshoots; e.g. 30000 of 25000 gives 1.2.
		return progress/targetValue;
	}

	/// <summary>
	/// Resets progress and target to its initial values
	/// </summary>
	/// <param name="newCurrentValue">NewTarget to change default config. if 0 or not set, does not change</param>
	public void Reset(float newCurrentValue = -1) {
		// Only a positive value replaces the target; the default -1 and 0 keep it.
		if (newCurrentValue > 0) {
			targetValue = newCurrentValue;
		}
		_progress = 0;

		Save();
	}

	public void Save() {

		SettingsManager.SetTaskValue(this);
	}

	public void Load() {

		// Progress is read back under the task id used when saving.
		float progressSaved = SettingsManager.GetRewardValue(taskId);
		SetProgress(progressSaved);
	}


}
