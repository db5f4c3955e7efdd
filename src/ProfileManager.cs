/*
 * Shows the player's level, level progress and lifetime statistics from the saved player
 * configuration. The values are read once, when the panel starts, and are not refreshed while it
 * stays open.
 */
using UnityEngine;



public class ProfileManager:MonoBehaviour
{
	public UILabel level;
	public UISlider levelRateProgress;
	public UILabel missions;
	public UILabel kills;
	public UILabel deaths;
	public UILabel headshots;
		
		
	// Use this for initialization
	void Start ()
	{
		updateData ();
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
	
	void updateData ()
	{
		level.text=GameSetting.GetInstance ().playerConfiguration.GetLevel ().ToString ();
		// GetLevelRate feeds the slider directly, so it is expected to lie in the slider's 0 to 1
		// range.
		levelRateProgress.sliderValue =GameSetting.GetInstance ().playerConfiguration.GetLevelRate ();
		missions.text=GameSetting.GetInstance ().playerConfiguration.completeMissionsCount.ToString ();
		kills.text=GameSetting.GetInstance ().playerConfiguration.killZombieCount.ToString ();
		deaths.text=GameSetting.GetInstance ().playerConfiguration.deaths.ToString ();
		headshots.text=GameSetting.GetInstance ().playerConfiguration.shootHeadCount.ToString ();
	}
	
	/// <summary>
	/// Opens the game's store page through Application.OpenURL.
	/// </summary>
	public void OnRateUs ()
	{
		Application.OpenURL ("market://details?id=com.lantevan.sniperzombie");
	}
	
	public void OnMail ()
	{
	}
}
