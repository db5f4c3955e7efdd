/// <summary>
/// isAllCollect returns true only when every daily task state is 2;
/// hasCompletedMissionButNotGetReward returns true when any state is 1.
/// </summary>
public class DailyTaskController {

	public bool isAllCollect()
	{
		foreach(int state in GameSetting.GetInstance().playerConfiguration.dailyTasks)
		{
			if(state != 2)
			{
				return false;
			}
		}
		return true;
	}

	public bool hasCompletedMissionButNotGetReward()
	{
		foreach(int state in GameSetting.GetInstance().playerConfiguration.dailyTasks)
		{
			if(state == 1)
			{
				return true;
			}
		}
		return false;
	}
}
