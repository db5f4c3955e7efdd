using System;

/// <summary>
/// The online reward: four steps, each waiting its time from the moment it started and giving its
/// cash and gold; the last step repeats.
/// </summary>
public class CountdownTimer {

	public const int unlockLevel = 2;

	static int[] waitSeconds = { 300, 600, 1200, 1800 };
	static int[] cashes = { 100, 200, 300, 500 };
	static int[] golds = { 0, 1, 2, 5 };

	public static int StepNum()
	{
		return GameSetting.GetInstance().playerConfiguration.onlineRewardStep;
	}

	public static Resource GetResource()
	{
		return new Resource(cashes[StepNum()], golds[StepNum()]);
	}

	// Whole seconds left, never below 0.
	public static long GetTime()
	{
		long passed = (DateTime.Now.Ticks - GameSetting.GetInstance().playerConfiguration.onlineRewardStartTime) / TimeSpan.TicksPerSecond;
		return Math.Max(0, waitSeconds[StepNum()] - passed);
	}

	public static bool IsEnd()
	{
		return GetTime() == 0;
	}

	public static void DoStart()
	{
		PlayerConfiguration player = GameSetting.GetInstance().playerConfiguration;
		player.onlineRewardStep = Math.Min(player.onlineRewardStep + 1, waitSeconds.Length - 1);
		player.onlineRewardStartTime = DateTime.Now.Ticks;
		GameSetting.GetInstance().save();
	}
}
