/*
 * Writes the daily task states into its own label, separated by spaces, such as "0 1 2".
 */
using UnityEngine;

public class DailyTaskViewController : MonoBehaviour {

	public GameEntry gameEntry;

	public void updateData()
	{
		string states = "";
		foreach(int state in GameSetting.GetInstance().playerConfiguration.dailyTasks)
		{
			states += state + " ";
		}
		GetComponent<UILabel>().text = states.Trim();
	}
}
