/*
 * A click sends OnShowMissionInfo with missionIndex to the object named GameEntry.
 */
using UnityEngine;

public class MapButton : MonoBehaviour {

	public int missionIndex;

	public UISprite colorChangerSprie;

	void OnClick()
	{
		GameObject.Find("GameEntry").SendMessage("OnShowMissionInfo", missionIndex);
	}
}
