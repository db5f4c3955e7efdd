/*
 * Its label shows the id of fItem's item; fItem must be set before updateData is called.
 */
using UnityEngine;

public class FailRecommendViewController : MonoBehaviour {

	public WeaponConfiguration.FailRecommendItem fItem;

	public GameObject updateGameObject;

	public void updateData()
	{
		GetComponent<UILabel>().text = fItem.item.id;
	}
}
