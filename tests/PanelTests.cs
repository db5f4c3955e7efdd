/*
 * Opens panels from the map screen and checks their fields, labels, saved player values and log
 * lines after Host.Command clicks. OpenOnlineRewards is shared setup: a player at state 49 with
 * 1000 cash and the given exp, reward step and start time, the map opened, and the OnlineRewards
 * popup's controller returned. The other tests build their own player and drive the popup, switch,
 * profile, rate, digit or fitting object by name.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The panels and components.
public class PanelTests
{
	static OnlineRewardsViewController OpenOnlineRewards(int exp, int step, long startTime)
	{
		PlayerConfiguration player = Play.Player(49);
		player.exp = exp;
		player.onlineRewardStep = step;
		player.onlineRewardStartTime = startTime;
		player.cash = 1000;
		Play.Map(player);
		Host.Command("GameEntry OnOnlineRewards");
		return Host.Find("OnlineRewards(Clone)").GetComponent<OnlineRewardsViewController>();
	}

	[Fact]
	public void BelowTheUnlockLevelTheOnlineRewardShowsTheUnlockWord()
	{
		// exp 999 is just under the 1000 that the other tests use, so only the unlock word shows
		// and the timer reads zero.
		OnlineRewardsViewController view = OpenOnlineRewards(999, 0, DateTime.Now.Ticks);
		Assert.True(view.unlockWord.activeSelf);
		Assert.False(view.rewardParent.activeSelf);
		Assert.Equal("00:00:00", view.timeLabel.text);
	}

	[Fact]
	public void AnEndedCountdownIsCollectedOnceAndTheNextStepStarts()
	{
		// The step 0 countdown began 301 seconds ago and is expected to have ended, so the reward
		// can be collected at once.
		OnlineRewardsViewController view = OpenOnlineRewards(1000, 0, DateTime.Now.Ticks - 301 * TimeSpan.TicksPerSecond);
		Assert.Equal("*100", view.cashLabel.text);
		Assert.False(view.goldObject.activeSelf);
		Assert.Equal("b1", view.collectBg.spriteName);
		Host.Command("OnlineRewards(Clone) OnCollect");
		// Collecting adds the 100 shown (1000 + 100 = 1100) and moves to step 1, with 200 cash, 1
		// gold and a fresh ten minute countdown.
		Assert.Equal(1100, Play.Saved().cash);
		Assert.Equal(1, GameSetting.GetInstance().playerConfiguration.onlineRewardStep);
		Assert.Equal("*200", view.cashLabel.text);
		Assert.Equal("*1", view.goldLabel.text);
		Assert.True(view.goldObject.activeSelf);
		Assert.Equal("grayBtn", view.collectBg.spriteName);
		Assert.Equal("00:10:00", view.timeLabel.text);
		// No flying Cash or Gold clones are left; the top bar cash icon pulses because cash was
		// given, and the gold icon does not.
		Assert.False(Play.Exists("Cash(Clone)") || Play.Exists("Gold(Clone)"));
		Assert.True(view.gameEntry.topBarCashObject.GetComponent<TweenScale>().enabled);
		Assert.False(view.gameEntry.topBarGoldObject.GetComponent<TweenScale>().enabled);
		Assert.Equal("1100", view.topBarLogic.cashLabel.text);
		// A second collect during the new countdown adds nothing.
		Host.Command("OnlineRewards(Clone) OnCollect");
		Assert.Equal(1100, Play.Saved().cash);
		Host.Command("OnlineRewards(Clone) OnClose");
		Assert.False(Play.Exists("OnlineRewards(Clone)"));
	}

	[Fact]
	public void TheLastOnlineRewardStepRepeatsAndPulsesTheGold()
	{
		// At the last step with start time 0 the reward is ready: collecting gives 500 cash (1000
		// to 1500) and 5 gold, and the step stays 3.
		OnlineRewardsViewController view = OpenOnlineRewards(1000, 3, 0);
		Host.Command("OnlineRewards(Clone) OnCollect");
		Assert.Equal(1500, Play.Saved().cash);
		Assert.Equal(5, Play.Saved().gold);
		Assert.Equal(3, Play.Saved().onlineRewardStep);
		Assert.True(view.gameEntry.topBarGoldObject.GetComponent<TweenScale>().enabled);
	}

	[Theory]
	[InlineData(false, true)]
	[InlineData(true, false)]
	public void TheOneMaoPackAsksBillingUnlessInstallFreedomAndCloses(bool installFreedom, bool asks)
	{
		Play.Map(Play.Player(0)).OnShowOneMao();
		GameSetting.GetInstance().isInstallFreedom = installFreedom;
		Host.Command("OneMaoPack(Clone) OnBuy");
		// The purchase is logged as unpaid, so the pack closes but is never marked bought; with
		// isInstallFreedom set, no billing call is logged at all.
		Assert.Equal(asks, Play.log.ToString().Contains("PurchasePay ft_zas_onemaopack: unpaid"));
		Assert.False(Play.Exists("OneMaoPack(Clone)"));
		Assert.False(GameSetting.GetInstance().playerConfiguration.hasBuyOneMaoPack);
	}

	[Theory]
	[InlineData(0, null, "Pack1", "ft_zas_pack06_tile1")]
	[InlineData(0, "bolt_2", "Pack1", null)]
	[InlineData(1, null, "Pack2", "ft_zas_pack06_tile2")]
	[InlineData(1, "M249_2", "Pack2", null)]
	public void ThePack16OfferSellsTheShownPackUnlessItsWeaponIsOwned(int index, string owned, string shown, string product)
	{
		GameEntry map = Play.Map(Play.Player(0));
		if(owned != null)
		{
			GameSetting.GetInstance().weaponWithName(owned).owned = true;
		}
		GameSetting.GetInstance().pack16TileIndex = index;
		map.OnShowPack16();
		Pack06ViewController pack = Host.Find("Pack16(Clone)").GetComponent<Pack06ViewController>();
		Assert.Equal(shown, pack.pack1.activeSelf ? "Pack1" : "Pack2");
		Assert.NotEqual(pack.pack1.activeSelf, pack.pack2.activeSelf);
		Host.Command("Pack16(Clone) OnBuy");
		Assert.Equal(product != null, Play.log.ToString().Contains("PurchasePay"));
		Assert.True(product == null || Play.log.ToString().Contains("PurchasePay " + product + ": unpaid"));
		Assert.False(Play.Exists("Pack16(Clone)"));
	}

	[Fact]
	public void TheSettingSwitchesShowAndSaveSoundAndMusic()
	{
		PlayerConfiguration player = Play.Player(0);
		player.isSoundOn = false;
		Play.Map(player);
		// Sound off in the saved player shows the sound switch OFF, while music keeps ON.
		Assert.Equal(SnipUISwitcher.MODE.OFF, Host.Find("SoundSwitch").GetComponent<SnipUISwitcher>().mode);
		Assert.Equal(SnipUISwitcher.MODE.ON, Host.Find("MusicSwitch").GetComponent<SnipUISwitcher>().mode);
		Host.Command("SoundSwitch OnClick");
		// Each click flips the setting and saves it; for sound it also sets the NGUITools volume
		// to 1 or 0.
		Assert.Equal(1f, NGUITools.soundVolume);
		Assert.True(Play.Saved().isSoundOn);
		Host.Command("MusicSwitch OnClick");
		Assert.False(Play.Saved().isMusicOn);
		Host.Command("SoundSwitch OnClick");
		Assert.Equal(0f, NGUITools.soundVolume);
	}

	[Theory]
	[InlineData(48, true)]
	[InlineData(49, false)]
	public void EscapeClosesTheSettingsAfterTheTutorial(int state, bool stays)
	{
		Play.Map(Play.Player(state));
		// PanelSetting is expected open on the map; Escape closes it at state 49, while at 48 it
		// stays.
		Host.Command("key Escape");
		Assert.Equal(stays, Play.Exists("PanelSetting"));
	}

	[Fact]
	public void TheProfileShowsThePlayersRecord()
	{
		PlayerConfiguration player = Play.Player(49);
		player.exp = 2250;
		player.completeMissionsCount = 12;
		player.killZombieCount = 340;
		player.deaths = 5;
		player.shootHeadCount = 77;
		Play.Map(player);
		Host.Command("GameEntry OnProfile");
		ProfileManager profile = UnityEngine.Object.FindObjectOfType<ProfileManager>();
		// exp 2250 is expected to give level 3 with the progress bar at a quarter.
		Assert.Equal("3", profile.level.text);
		Assert.Equal(0.25f, profile.levelRateProgress.sliderValue);
		Assert.Equal("12 340 5 77", profile.missions.text + " " + profile.kills.text + " " + profile.deaths.text + " " + profile.headshots.text);
		Host.Command("ProfileManager OnRateUs");
		Assert.Contains("OpenURL market://details?id=com.lantevan.sniperzombie", Play.log.ToString());
	}

	[Fact]
	public void TheRatePopupCountsItsClosingsAndRemembersRating()
	{
		Play.Map(Play.Player(0));
		// Closing counts up rateShowIndex; after a reopen, OnRate saves hasRated, opens the store
		// page and closes the popup.
		Host.Command("RatePopup OnClose");
		Assert.Equal(1, Play.Saved().rateShowIndex);
		Assert.False(Play.Exists("RatePopup"));
		Play.Open();
		Host.Command("RatePopup OnRate");
		Assert.True(Play.Saved().hasRated);
		Assert.Contains("OpenURL market://details?id=com.lantevan.sniperzombie", Play.log.ToString());
		Assert.False(Play.Exists("RatePopup"));
	}

	/// <summary>
	/// Rows give the command sent to Digits, the slots expected findable, and each slot's _Num
	/// value. One digit uses Num11, two use Num21 and Num22, and three use Num31 to Num33. debugNum
	/// 1234 puts 12 in the first of three slots, and ifa false shows 1 0 0.
	/// </summary>
	[Theory]
	[InlineData("ifa false", "Num31 Num32 Num33", "1 0 0")]
	[InlineData("setNum 7", "Num11", "7")]
	[InlineData("setNum 47", "Num21 Num22", "4 7")]
	[InlineData("setNum 347", "Num31 Num32 Num33", "3 4 7")]
	[InlineData("debugNum 1234", "Num31 Num32 Num33", "12 3 4")]
	public void ANumberIsShownOnTheGroupOfItsDigits(string command, string shown, string digits)
	{
		Play.Map(Play.Player(0));
		Host.Command("Digits " + command);
		if(command.StartsWith("debugNum"))
		{
			Host.Command("Digits ifa true");
		}
		string active = "";
		string values = "";
		foreach(string name in new string[] { "Num11", "Num21", "Num22", "Num31", "Num32", "Num33" })
		{
			if(Play.Exists(name))
			{
				active += " " + name;
				// Each shown slot's digit is read from its renderer's material float _Num.
				values += " " + Host.Find(name).GetComponent<Renderer>().material.GetFloat("_Num");
			}
		}
		Assert.Equal(shown, active.Trim());
		Assert.Equal(digits, values.Trim());
	}

	/// <summary>
	/// With the anchor, the longer side fits 100: 200x100 scales to 100x50 and 50x100 stays 50x100.
	/// Without it the bounds are 80x80, so 200x100 scales by 0.4 to 80x40 and 100x200 to 40x80; z
	/// stays 1.
	/// </summary>
	[Theory]
	[InlineData(200, 100, true, 100, 50)]
	[InlineData(50, 100, true, 50, 100)]
	[InlineData(200, 100, false, 80, 40)]
	[InlineData(100, 200, false, 40, 80)]
	public void ASpriteIsFittedIntoItsAnchorOrBoundsKeepingItsAspect(float width, float height, bool anchored, float x, float y)
	{
		Play.Map(Play.Player(0));
		ScaleToFitBound fit = Host.Find("FitIcon").GetComponent<ScaleToFitBound>();
		fit.sprite.GetAtlasSprite().inner.width = width;
		fit.sprite.GetAtlasSprite().inner.height = height;
		if(!anchored)
		{
			fit.anchor = null;
			fit.bounds = new Vector2(80, 80);
		}
		// The wait lets frames run, so the component can refit the sprite to its changed size.
		Host.Command("wait 0.1");
		Assert.Equal(new Vector3(x, y, 1), fit.transform.localScale);
	}
}
