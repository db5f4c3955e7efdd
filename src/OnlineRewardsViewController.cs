/*
 * Shows a timed online reward and lets the player collect it once its countdown has ended. Update
 * polls CountdownTimer, enabling collection when the timer finishes and showing the remaining
 * time, or zeros while the player is below the unlock level. updateData fills the reward labels
 * and the locked/unlocked panels. OnCollect flies copies of the cash and gold icons to the top
 * bar, credits the reward, restarts the timer and refreshes the panel. A coroutine then removes
 * the copies after one second and refreshes the top bar.
 */
using UnityEngine;
using System.Collections;
using System;

public class OnlineRewardsViewController:MonoBehaviour
{
		public UILabel cashLabel;
		public UILabel goldLabel;
		public UILabel timeLabel;

		public GameObject goldObject;

		public GameEntry gameEntry;

		public UISprite collectBg;

		public GameObject cashObject;

		public TopBarLogic topBarLogic;

		/// <summary>
		/// Set by Update when the countdown ends and cleared by OnCollect, so each finished
		/// countdown pays out at most once.
		/// </summary>
		bool canReward = false;

		/// <summary>
		/// True from the start of a collect until the one-second coroutine finishes.
		/// </summary>
		bool isAnimation = false;

		GameObject flyingGold;
		GameObject flyingCash;

		public GameObject unlockWord;
		public GameObject rewardParent;
	
		// Use this for initialization
		void Start ()
		{
				
		}
	
		// Update is called once per frame
		void Update ()
		{
				// The canReward check means the button sprite is swapped once per finished
				// countdown, not on every frame.
				if (!canReward && CountdownTimer.IsEnd ()) {
						canReward = true;
						collectBg.spriteName = "b1";
				}

				// Below the unlock level the countdown is not shown; the label stays at zeros.
				if (GameSetting.GetInstance ().playerConfiguration.GetLevel () < CountdownTimer.unlockLevel) {
						timeLabel.text = "00:00:00";
				} else {
						timeLabel.text = TimeSpan.FromSeconds (CountdownTimer.GetTime ()).ToString ();
				}
		}
	
		public void updateData ()
		{
				Resource resource = CountdownTimer.GetResource ();
				cashLabel.text = "*" + resource.cash;
				goldLabel.text = "*" + resource.gold;
		
				// The gold icon is shown only for a positive gold amount; a reward of zero or less
				// hides it.
				if (resource.gold <= 0) {
						goldObject.SetActive (false);
				} else {
						goldObject.SetActive (true);
				}

				// The same level check as Update decides whether the lock message or the reward
				// contents are visible.
				if (GameSetting.GetInstance ().playerConfiguration.GetLevel () < CountdownTimer.unlockLevel) {
						unlockWord.SetActive(true);
						rewardParent.SetActive(false);
				 
				} else {
						unlockWord.SetActive(false);
						rewardParent.SetActive(true);
				}
		
		}

		public void OnCollect ()
		{
				// A tap before the countdown has ended does nothing.
				if (!canReward)
						return;

				isAnimation = true;

				// The flying copies are parented and placed like the originals, so they start
				// exactly over the panel's icons.
				flyingGold = Instantiate (goldObject) as GameObject;
				flyingCash = Instantiate (cashObject) as GameObject;

				flyingGold.transform.parent = goldObject.transform.parent;
				flyingGold.transform.localScale = goldObject.transform.localScale;
				flyingGold.transform.localPosition = goldObject.transform.localPosition;

				flyingCash.transform.parent = cashObject.transform.parent;
				flyingCash.transform.localScale = cashObject.transform.localScale;
				flyingCash.transform.localPosition = cashObject.transform.localPosition;


				// The control point is the label mirrored across the start point on x, with y
				// halfway between them. For example, start x = 1 and label x = 3 give control x =
				// -1, so the path first swings away from the label before curving back to it.
				Vector3 controlPosition1 = new Vector3 (2f * flyingCash.transform.position.x - topBarLogic.
	                  
		                                        cashLabel.transform.position.x, 
                            (flyingCash.transform.position.y + topBarLogic.
	                                         cashLabel.transform.position.y) / 2.0f, 
		                 flyingCash.transform.position.z);
		
				Vector3[] path = new Vector3[3];
		
				path [0] = flyingCash.transform.position;
				path [1] = controlPosition1;
				path [2] = new Vector3 (topBarLogic.cashLabel.transform.position.x, 
                                 topBarLogic.cashLabel.transform.position.y, flyingCash.transform.position.z);

		
				iTween.MoveTo (flyingCash, iTween.Hash ("path", path, "islocal", false, "easetype", iTween.EaseType.easeInQuad, "time", 1.0f)); 


				Vector3 controlPosition2 = new Vector3 (2f * flyingGold.transform.position.x - topBarLogic.
	                                             
		                           goldLabel.transform.position.x, 
                           (flyingGold.transform.position.y + topBarLogic.goldLabel.transform.position.y) / 2.0f, 
		                flyingGold.transform.position.z);
		
				Vector3[] path2 = new Vector3[3];
		
				path2 [0] = flyingGold.transform.position;
				path2 [1] = controlPosition2;
				path2 [2] = new Vector3 (topBarLogic.goldLabel.transform.position.x, topBarLogic.goldLabel.transform.position.y, 
		                         flyingCash.transform.position.z);
		
				iTween.MoveTo (flyingGold, iTween.Hash ("path", path2, "islocal", false, "easetype", iTween.EaseType.easeInQuad, "time", 1.0f)); 

				// Records which countdown step was collected, before DoStart advances the timer.
				ThirdPartUtil.CountlyEvent ("ONLINE_REWARD", "SETP", CountdownTimer.StepNum ().ToString ());
		
				// The reward is read again here, before DoStart restarts the timer, so this is the
				// amount that was earned.
				Resource resource = CountdownTimer.GetResource ();
		
				GameSetting.GetInstance ().addResource (resource);
		
				canReward = false;
		
				collectBg.spriteName = "grayBtn";
		
				// Restarting first makes updateData show the next reward in the labels.
				CountdownTimer.DoStart ();
				updateData ();
		
		
				// Gold is passed as a flag so the top-bar gold pulse plays only when gold was
				// actually awarded.
				StartCoroutine (addResource (resource.gold > 0));

		}

		IEnumerator addResource (bool hasGold)
		{

				// Waits the same one second as the iTween flights, so the copies are destroyed
				// when they reach the labels.
				yield	return new WaitForSeconds (1f);
				isAnimation = false;
		
				Destroy (flyingCash);
				Destroy (flyingGold);  
		
				if (hasGold) {
						gameEntry.topBarGoldObject.GetComponent<TweenScale> ().enabled = true;
						gameEntry.topBarGoldObject.GetComponent<TweenScale> ().Reset ();
				}

				gameEntry.topBarCashObject.GetComponent<TweenScale> ().enabled = true;
				gameEntry.topBarCashObject.GetComponent<TweenScale> ().Reset ();

				topBarLogic.updateUserInfo ();
				gameEntry.updateTopBar ();

				gameEntry.updateData ();
		}
	
		/// <summary>
		/// Refreshes the entry screen before the panel is destroyed.
		/// </summary>
		public void OnClose ()
		{


				gameEntry.updateTopBar ();

				gameEntry.updateData ();

		
				Destroy (this.gameObject);
		}
}
