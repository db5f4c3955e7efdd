// Stand-in for the DataEye analytics service: logs what would be reported.
using UnityEngine;

public class DCAccount
{
	public static void setLevel(int level)
	{
		Debug.Log("DCAccount.setLevel " + level);
	}
}

public class DCLevels
{
	public static void begin(int levelId, string levelName)
	{
		Debug.Log("DCLevels.begin " + levelId + " " + levelName);
	}
}
