using GaldaRa;
using UnityEngine;

/// <summary>
/// The player's settings, kept in PlayerPrefs.
/// </summary>
public static class SettingsManager
{
	// This build's multiplayer version, published to the other players.
	public const int MULTIPLAYER_VERSION = 1;

	public static string GetPlayername()
	{
		return PlayerPrefs.GetString("playername", "");
	}

	public static void SetPlayername(string name)
	{
		PlayerPrefs.SetString("playername", name);
	}

	public static int GetNewestVersion()
	{
		return PlayerPrefs.GetInt("newestVersion", MULTIPLAYER_VERSION);
	}

	public static void SetNewestVersion(int version)
	{
		PlayerPrefs.SetInt("newestVersion", version);
	}

	public static bool GetIsObsolete()
	{
		return GetBool("obsolete", false);
	}

	public static void SetIsObsolete(bool obsolete)
	{
		PlayerPrefs.SetInt("obsolete", obsolete ? 1 : 0);
	}

	public static int GetMultiplayerVersion()
	{
		return MULTIPLAYER_VERSION;
	}

	// Task progress is kept under one key per task id, written here and read by GetRewardValue.
	public static void SetTaskValue(Task task)
	{
		PlayerPrefs.SetFloat("task_" + task.taskId, task.progress);
	}

	public static float GetRewardValue(string taskId)
	{
		return PlayerPrefs.GetFloat("task_" + taskId, 0);
	}

	// Days played in a row, counted from 0.
	public static int GetDayForDailyReward()
	{
		return PlayerPrefs.GetInt("dailyRewardDay", 0);
	}

	public static bool GetBool(string key, bool defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
	}

	public static void SetWorkshopColor(Color color)
	{
		PlayerPrefs.SetString("workshopColor", Utils.ColorRGBAToHex(color));
	}
}
