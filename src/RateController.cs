/*
 * Rating prompt. Closing increments rateShowIndex, and rating sets hasRated; both changes are
 * saved before the prompt is destroyed.
 */
using UnityEngine;

public class RateController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClose()
	{
		GameSetting.GetInstance().playerConfiguration.rateShowIndex ++ ;
		GameSetting.GetInstance ().save ();

		Destroy(this.gameObject);
	}

	public void OnRate()
	{
		// The store page is opened first, then hasRated is stored and saved.
		Application.OpenURL ("market://details?id=com.lantevan.sniperzombie");
		GameSetting.GetInstance ().playerConfiguration.hasRated = true;
		GameSetting.GetInstance().save ();
		Destroy (this.gameObject);
	}
}
