/*
 * Its label shows the player's current cash and gold, separated by a space.
 */
using UnityEngine;

public class SpecialOffPopupController : MonoBehaviour {

	public GameEntry gameEntry;

	public void updateData()
	{
		GetComponent<UILabel>().text = GameSetting.GetInstance().playerConfiguration.cash + " " + GameSetting.GetInstance().playerConfiguration.gold;
	}
}
