using UnityEngine;

public class LevelController {

	static LevelController instance;

	public static StaticMissionContent.Mission nextMission;

	// Handed from one scene to the next.
	public object transmitObject;

	// The level that the loading scene goes on to.
	public string levelAfterLoading;

	string lastLevel;

	public static LevelController GetInstance()
	{
		if(instance == null)
		{
			instance = new LevelController();
		}
		return instance;
	}

	public void loadLevel(string name)
	{
		lastLevel = Application.loadedLevelName;
		Application.LoadLevel(name);
	}

	public void loadLevelAsync(string name)
	{
		lastLevel = Application.loadedLevelName;
		Application.LoadLevelAsync(name);
	}

	public void loadLevelWithLoadingScen(string name)
	{
		levelAfterLoading = name;
		loadLevel("Loading");
	}

	// Before any level was left, the current one is loaded again.
	public void backLastLevel()
	{
		loadLevel(lastLevel != null ? lastLevel : Application.loadedLevelName);
	}
}
