/*
 * Settings panel for sound and music. It shows the saved switch states on Start, and its handlers
 * store each change and save it right away.
 */
using UnityEngine;

public class PanelSettingController : MonoBehaviour {
	
	public SnipUISwitcher soundSwitch;
	public SnipUISwitcher musicSwitch;
	
	
	// Use this for initialization
	void Start () {
		updateData();
	}
	
	// Update is called once per frame
	void Update () {
		// Escape closes the panel only after the tutorials are finished.
		if(Input.GetKeyUp(KeyCode.Escape) && GameSetting.GetInstance().isTutorialsOver)
		{
			OnClose();
		}
	}
	
	public void updateData()
	{
		soundSwitch.mode = GameSetting.GetInstance().playerConfiguration.isSoundOn ? SnipUISwitcher.MODE.ON : SnipUISwitcher.MODE.OFF;
		musicSwitch.mode = GameSetting.GetInstance().playerConfiguration.isMusicOn ? SnipUISwitcher.MODE.ON : SnipUISwitcher.MODE.OFF;
	}
	
	public void OnUpdateSound(bool isOn)
	{
		GameSetting.GetInstance().playerConfiguration.isSoundOn = isOn;
		GameSetting.GetInstance().save();
		
		// Sound is applied at once through NGUI's global sound volume, either full (1) or muted
		// (0).
		if(GameSetting.GetInstance().playerConfiguration.isSoundOn)
		{
			NGUITools.soundVolume = 1f;
		}
		else
		{
			NGUITools.soundVolume = 0f;
		}
	}
	
	/// <summary>
	/// The music handler only stores and saves the flag; it sets no volume here.
	/// </summary>
	public void OnUpdateMusic(bool isOn){
		GameSetting.GetInstance().playerConfiguration.isMusicOn = isOn;
		GameSetting.GetInstance().save();
	}
	
	public void OnClose()
	{
		Destroy(this.gameObject);
	}
}
