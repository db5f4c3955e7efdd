/// <summary>
/// The player's saved state, which GameSetting writes and reads as XML field by field, with
/// initializers supplying the values for a new player. Level and progress both come from exp in
/// steps of 1000: an exp of 2500 gives level 2500 / 1000 + 1 = 3 and a rate of 500 / 1000 = 0.5.
/// The rate resets to 0 at each multiple of 1000.
/// </summary>
public class PlayerConfiguration {

	public class MissionInfo {
		public int index;
		public float x;
		public float y;
	}

	public bool isSoundOn = true;

	public bool isMusicOn = true;

	public int tutorialsState;

	public int completeMissionsCount;

	public int freeSpinCount;

	public bool canRecieveV90Update;

	public bool hasRecieveV90Update;

	public int chrisTutorialsState;

	// DateTime ticks, "0" while unset.
	public string cnWeaponRecommendStartTime = "0";

	public bool hasBuyOneMaoPack;

	// The story missions cleared.
	public bool[] missionPrecess = new bool[50];

	public MissionInfo[] missionInfoList;

	public int killZombieCount;

	public int deaths;

	public int shootHeadCount;

	public int rateShowIndex;

	public bool hasRated;

	public int exp;

	public int cash;

	public int gold;

	public UserWeapon[] weapons = new UserWeapon[0];

	// One id a piece held.
	public string[] packItems = new string[0];

	public string equipItem;

	// 0 open, 1 done and reward not collected, 2 collected.
	public int[] dailyTasks = new int[3];

	public int onlineRewardStep;

	public long onlineRewardStartTime;

	public int GetLevel()
	{
		return exp / 1000 + 1;
	}

	public float GetLevelRate()
	{
		return (exp % 1000) / 1000.0f;
	}
}
