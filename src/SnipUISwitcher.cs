using UnityEngine;

public class SnipUISwitcher : MonoBehaviour {

	public enum MODE { ON, OFF }

	public MODE mode = MODE.ON;

	public GameObject target;

	public string functionName;

	// Flips the mode and tells the target whether it is now on.
	void OnClick()
	{
		mode = mode == MODE.ON ? MODE.OFF : MODE.ON;
		target.SendMessage(functionName, mode == MODE.ON);
	}
}
