/*
 * Builds the mission table from the "missions" text resource when the object is constructed.
 */
using UnityEngine;
using System;

public class StaticMissionContent {

	public class Mission {
		public string missionName;
		public string scen;
		public string type;
		public int difficulty;
	}

	public Mission[] missions;

	// One mission a line: name, scene, type, difficulty.
	public StaticMissionContent()
	{
		// Empty lines are dropped, and Trim strips any trailing carriage return, so a line such as
		// "m1,s1,kill,3" gives name m1, scene s1, type kill and difficulty 3.
		string[] lines = ((TextAsset)Resources.Load("missions")).text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
		missions = new Mission[lines.Length];
		for(int i = 0; i < lines.Length; i++)
		{
			string[] values = lines[i].Trim().Split(',');
			missions[i] = new Mission();
			missions[i].missionName = values[0];
			missions[i].scen = values[1];
			missions[i].type = values[2];
			// A line with fewer than four values, or with a non-integer difficulty, throws.
			missions[i].difficulty = int.Parse(values[3]);
		}
	}
}
