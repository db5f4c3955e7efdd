/*
 * Its label shows resource's cash and gold, separated by a space.
 */
using UnityEngine;

public class LuckOfMoneyController : MonoBehaviour {

	public GameObject pushNotificationObject;

	public Resource resource;

	public void updateData()
	{
		GetComponent<UILabel>().text = resource.cash + " " + resource.gold;
	}
}
