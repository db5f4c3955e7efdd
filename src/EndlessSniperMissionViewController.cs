/*
 * Its label shows the player's level, which is exp / 1000 + 1.
 */
using UnityEngine;

public class EndlessSniperMissionViewController : MonoBehaviour {

	public GameEntry gameEntry;

	public void updateData()
	{
		GetComponent<UILabel>().text = GameSetting.GetInstance().playerConfiguration.GetLevel().ToString();
	}
}
