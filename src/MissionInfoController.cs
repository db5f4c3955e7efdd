/*
 * Shows a mission's name, type and difficulty on its label, and starts that mission by the
 * mission's position in the shared table.
 */
using UnityEngine;
using System;

public class MissionInfoController : MonoBehaviour {

	public StaticMissionContent.Mission mission;

	public void UpdateUI()
	{
		GetComponent<UILabel>().text = mission.missionName + " " + mission.type + " " + mission.difficulty;
	}

	public void OnPlay()
	{
		// IndexOf compares by reference, so a mission object not taken from the table sends -1.
		GameObject.Find("GameEntry").SendMessage("OnStartStory", Array.IndexOf(GameSetting.GetInstance().staticMissionContent.missions, mission));
	}
}
