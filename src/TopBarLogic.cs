/*
 * Shows the player's cash and gold on two labels and tracks loading through one object whose
 * active flag blocks going back.
 */
using UnityEngine;

public class TopBarLogic : MonoBehaviour {

	public UILabel cashLabel;

	public UILabel goldLabel;

	public GameObject loading;

	/// <summary>
	/// The labels change only when this method is called, so it has to follow any change to cash or
	/// gold.
	/// </summary>
	public void updateUserInfo()
	{
		cashLabel.text = GameSetting.GetInstance().playerConfiguration.cash.ToString();
		goldLabel.text = GameSetting.GetInstance().playerConfiguration.gold.ToString();
	}

	public void showLoading()
	{
		loading.SetActive(true);
	}

	// Not while a level is loading.
	public bool canGoBack()
	{
		return !loading.activeSelf;
	}

	public void OnFreeGold()
	{
		ThirdPartUtil.ShowVideoAd();
	}
}
