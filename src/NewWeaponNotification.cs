/*
 * setWeaponInfo writes the weapon's name into the label on the same object.
 */
using UnityEngine;

public class NewWeaponNotification : MonoBehaviour {

	public GameEntry gameEntry;

	public void setWeaponInfo(UserWeapon weapon)
	{
		GetComponent<UILabel>().text = weapon.name;
	}
}
