/// <summary>
/// A named weapon entry; hasWeapon reports owned, and isNew marks the weapon for hasNewWeapon.
/// </summary>
public class UserWeapon {

	public string name;

	public bool owned;

	public bool isNew;

	public bool hasWeapon()
	{
		return owned;
	}
}
