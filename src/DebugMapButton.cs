/*
 * A click sends OnStartStory with missionIndex to the object named GameEntry.
 */
using UnityEngine;

public class DebugMapButton : MonoBehaviour {

	public int missionIndex;

	void OnClick()
	{
		GameObject.Find("GameEntry").SendMessage("OnStartStory", missionIndex);
	}
}
