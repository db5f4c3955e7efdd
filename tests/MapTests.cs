/*
 * Checks what the map screen shows when it is opened for a prepared player. This covers which
 * mission buttons appear and where, the debug panel, the side buttons and their animations, and
 * which popup or offer opens on arrival. Play.Player builds a player and the tests change its
 * fields; then Play.Map, or Play.Session followed by Play.Open, opens the map. The extra numbers
 * passed to these calls are the values the game's random draws return, in order. Results are read
 * through Host.Find, Play.Exists, Play.Saved for the saved player, and the GameSetting singleton,
 * which tests also set before Play.Open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The map screen (GameEntry).
public class MapTests
{
	/// <summary>
	/// Collects the MapButton of each child of MapButtonPanel in child order, so index 0 is the
	/// first button on the panel.
	/// </summary>
	static List<MapButton> MapButtons()
	{
		List<MapButton> buttons = new List<MapButton>();
		Transform panel = Host.Find("MapButtonPanel").transform;
		for(int i = 0; i < panel.childCount; i++)
		{
			buttons.Add(panel.GetChild(i).GetComponent<MapButton>());
		}
		return buttons;
	}

	/// <summary>
	/// Marks missions 2 to 49 cleared except the listed ones, which stay uncleared and get story
	/// buttons; for example, Cleared(4, 8) leaves only 4 and 8 unmarked. Missions 0 and 1 keep what
	/// Play.Player gave them.
	/// </summary>
	static PlayerConfiguration Cleared(params int[] uncleared)
	{
		PlayerConfiguration player = Play.Player(49);
		for(int i = 2; i < 50; i++)
		{
			player.missionPrecess[i] = Array.IndexOf(uncleared, i) < 0;
		}
		return player;
	}

	[Theory]
	[InlineData(15, "Tutorials_Story_0", 0)]
	[InlineData(16, "Tutorials_Story_1", 1)]
	public void DuringTheTutorialTheMapHasOneTutorialButtonAndTheDebugButtons(int state, string name, int mission)
	{
		// At states 15 and 16 the story panel holds just the one tutorial button for that state
		// (mission 0 or 1), while the debug panel holds 145 buttons.
		PlayerConfiguration player = Play.Player(state);
		// Sound off in the saved player must come out as volume 0 in NGUITools.
		player.isSoundOn = false;
		Play.Map(player);
		Assert.Equal(0f, NGUITools.soundVolume);
		Assert.Equal(mission, Host.Find(name).GetComponent<MapButton>().missionIndex);
		Assert.Single(MapButtons());
		Transform debug = Host.Find("DebugMapButtonPanel").transform;
		Assert.Equal(145, debug.childCount);
		// Child 3 is checked as a sample: it runs mission 3 and sits at (200, -30, -1).
		Assert.Equal(3, debug.GetChild(3).GetComponent<DebugMapButton>().missionIndex);
		Assert.Equal(new Vector3(200, -30, -1), debug.GetChild(3).localPosition);
		// None of the three side buttons may be found during the tutorial.
		Assert.False(Play.Exists("SpecialOffButton") || Play.Exists("DailyTaskButton") || Play.Exists("OnlineRewardButton"));
	}

	// How many story buttons, uncleared missions first, then saved entries, then 100 to 144.
	[Theory]
	[InlineData(2, new int[] { 2 })]
	[InlineData(6, new int[] { 6, 7, 8 })]
	[InlineData(27, new int[] { 27, 28, 29, 30 })]
	public void TheStoryButtonsFollowTheMissionsCleared(int firstUncleared, int[] shown)
	{
		// Cleared() marks 2 to 49 cleared, and the loop unclears everything from firstUncleared
		// on, so firstUncleared - 2 missions end cleared. The expected button counts are 1, 3 and
		// 4 for 0, 4 and 25 cleared missions, each run starting at the first uncleared mission.
		PlayerConfiguration player = Cleared();
		for(int i = firstUncleared; i < 50; i++)
		{
			player.missionPrecess[i] = false;
		}
		Play.Map(player);
		List<int> missions = new List<int>();
		foreach(MapButton button in MapButtons())
		{
			missions.Add(button.missionIndex);
		}
		Assert.Equal(shown, missions.ToArray());
	}

	[Fact]
	public void WithEveryStoryMissionClearedSavedEntriesAreReusedAndTheRestRolled()
	{
		// Every story mission is cleared, so the five buttons come from the one saved entry plus
		// four rolled missions in 100 to 144.
		PlayerConfiguration player = Cleared();
		PlayerConfiguration.MissionInfo saved = new PlayerConfiguration.MissionInfo();
		saved.index = 7;
		saved.x = 10;
		saved.y = 20;
		player.missionInfoList = new PlayerConfiguration.MissionInfo[] { saved };
		// The second roll draws the first one's mission again.
		Play.Map(player, 0.2, 0.2);
		List<MapButton> buttons = MapButtons();
		Assert.Equal(5, buttons.Count);
		Assert.Equal(7, buttons[0].missionIndex);
		// The saved x and y are reused, with z -1 as on the debug buttons.
		Assert.Equal(new Vector3(10, 20, -1), buttons[0].transform.localPosition);
		for(int i = 1; i < 5; i++)
		{
			Assert.InRange(buttons[i].missionIndex, 100, 144);
			// When i is 1 the comparison is against 0, which no index in 100 to 144 equals, so
			// only buttons 2 to 4 are checked against button 1; a repeat of the first roll of 0.2
			// would show there.
			Assert.NotEqual(buttons[1].missionIndex, i > 1 ? buttons[i].missionIndex : 0);
		}
	}

	[Fact]
	public void NewPositionsAreRolledApartFromTheOthersAndSaved()
	{
		PlayerConfiguration player = Play.Player(49);
		// Missions 2 to 5 are marked cleared on top of Play.Player's defaults.
		player.missionPrecess[2] = player.missionPrecess[3] = player.missionPrecess[4] = player.missionPrecess[5] = true;
		// The second button's first spot is beside the first button.
		GameEntry map = Play.Map(player, 0.2, 0.2, 0.21, 0.21);
		List<MapButton> buttons = MapButtons();
		// Buttons must also stay more than 100 units from these fixed map objects.
		GameObject[] fixedOnes = { map.spinnerBtn, map.bankBtn, map.tvBtn, map.goldenBarBtn, map.chrisObject };
		foreach(MapButton button in buttons)
		{
			foreach(MapButton other in buttons)
			{
				// Vector2.Distance gets the Vector3 positions through the implicit conversion,
				// which drops z, so the 100 unit spacing is measured in x and y only.
				Assert.True(other == button || Vector2.Distance(button.transform.localPosition, other.transform.localPosition) > 100);
			}
			foreach(GameObject other in fixedOnes)
			{
				Assert.True(Vector2.Distance(button.transform.localPosition, other.transform.localPosition) > 100);
			}
		}
		Vector3 first = buttons[0].transform.localPosition;
		// Each button's position is saved, and a reopen reuses the first button's saved spot
		// without adding entries.
		Assert.Equal(buttons.Count, Play.Saved().missionInfoList.Length);
		Play.Open();
		Assert.Equal(first, MapButtons()[0].transform.localPosition);
		Assert.Equal(buttons.Count, Play.Saved().missionInfoList.Length);
	}

	[Fact]
	public void OnlyKillAllButtonsAreTintedByDifficulty()
	{
		// Missions 4, 8, 10 and 16 are the only uncleared ones, so each has a button. Mission 8 is
		// expected orange (green 186/255) and 16 red, while 4 and 10 stay white.
		Play.Map(Cleared(4, 8, 10, 16));
		Dictionary<int, Color> colors = new Dictionary<int, Color>();
		foreach(MapButton button in MapButtons())
		{
			colors[button.missionIndex] = button.colorChangerSprie.color;
		}
		Assert.Equal(new Color(1, 1, 1, 1), colors[4]);
		Assert.Equal(new Color(1, 186.0f / 255.0f, 0, 1), colors[8]);
		Assert.Equal(new Color(1, 1, 1, 1), colors[10]);
		Assert.Equal(new Color(1, 0, 0, 1), colors[16]);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TheSideButtonsFollowThePlayer(bool on)
	{
		// Each field is set just on one side of its limit: 10 completed missions against 9, a
		// daily task value set against none, an online reward started at tick 0 (long past)
		// against now, one free spin against none, and an owned weapon marked new or not.
		PlayerConfiguration player = Play.Player(49);
		player.completeMissionsCount = on ? 10 : 9;
		player.dailyTasks = on ? new int[] { 1, 0, 2 } : new int[] { 0, 0, 0 };
		player.onlineRewardStartTime = on ? 0 : DateTime.Now.Ticks;
		player.freeSpinCount = on ? 1 : 0;
		UserWeapon weapon = new UserWeapon();
		weapon.owned = true;
		weapon.isNew = on;
		player.weapons = new UserWeapon[] { weapon };
		GameEntry map = Play.Map(player);
		Assert.Equal(on, map.specialOffBtn.activeSelf);
		// The daily task button is shown in both cases; only its scale animation follows the
		// tasks.
		Assert.True(map.dailyTaskBtn.activeSelf);
		Assert.Equal(on, map.dailyTaskBtn.GetComponent<TweenScale>().enabled);
		Assert.Equal(on, map.onlineRewardBtn.GetComponent<TweenRotation>().enabled);
		Assert.Equal(on, map.spinnerNewSignObject.activeSelf);
		Assert.Equal(on, map.newSprite.gameObject.activeSelf);
	}

	[Fact]
	public void AHandedOnWeaponIsNotifiedInsteadOfTheSpecialOffer()
	{
		// The offer flag is set before the first open, but the handed-on weapon takes that visit.
		// The offer waits for the second open, which clears the flag.
		Play.Session(Play.Player(49)).needPopupSpecialOff = true;
		UserWeapon weapon = new UserWeapon();
		weapon.name = "AK47";
		LevelController.GetInstance().transmitObject = weapon;
		Play.Open();
		Assert.Equal("AK47", Host.Find("NewWeaponNotification").GetComponent<UILabel>().text);
		Assert.True(Play.Exists("NewWeaponNotification"));
		Assert.Null(LevelController.GetInstance().transmitObject);
		Assert.False(Play.Exists("SpecialOff(Clone)"));
		Play.Open();
		Assert.True(Play.Exists("SpecialOff(Clone)"));
		Assert.False(GameSetting.GetInstance().needPopupSpecialOff);
	}

	/// <summary>
	/// Two failures pop FailRecommend and reset failTimes to 0. With roll 0.5 and nothing held it
	/// names bolt_2; with bolt_2 held it moves on to M249_2; with roll 0.7 and a medkit held it
	/// names medkit.
	/// </summary>
	[Theory]
	[InlineData(null, 0.5, "bolt_2")]
	[InlineData("bolt_2", 0.5, "M249_2")]
	[InlineData("medkit", 0.7, "medkit")]
	public void TwoFailuresRecommendAnItemNotHeld(string held, double roll, string shown)
	{
		PlayerConfiguration player = Play.Player(0);
		player.packItems = held == null ? new string[0] : new string[] { held };
		Play.Session(player, roll, 0.25).failTimes = 2;
		Play.Open();
		Assert.Equal(shown, Host.Find("FailRecommend(Clone)").GetComponent<UILabel>().text);
		Assert.Equal(0, GameSetting.GetInstance().failTimes);
	}

	/// <summary>
	/// A secondsAgo of -1 writes start time 0. CM at 600 s without P90 gets the weapon
	/// recommendation; MM at 1900 s is past 30 minutes; EGAME owning P90 and UNICOM both get the
	/// one-mao offer; an empty IMSI gets neither.
	/// </summary>
	[Theory]
	[InlineData("CM", 600, false, "WeaponRecommend(Clone)")]
	[InlineData("MM", 1900, false, "OneMaoPack(Clone)")]
	[InlineData("EGAME", 600, true, "OneMaoPack(Clone)")]
	[InlineData("UNICOM", -1, false, "OneMaoPack(Clone)")]
	[InlineData("", 600, false, null)]
	public void ChineseCarriersGetTheWeaponRecommendationWithinThirtyMinutesElseTheOneMaoOffer(string imsi, int secondsAgo, bool ownsP90, string shown)
	{
		PlayerConfiguration player = Play.Player(49);
		// A tick is 100 ns, so 600 seconds back is Now.Ticks minus 6,000,000,000, stored as a
		// string.
		player.cnWeaponRecommendStartTime = secondsAgo < 0 ? "0" : (DateTime.Now.Ticks - secondsAgo * TimeSpan.TicksPerSecond).ToString();
		Play.Session(player).IMSI = imsi;
		GameSetting.GetInstance().weaponWithName("P90").owned = ownsP90;
		Play.Open();
		Assert.Equal(shown, Play.Exists("WeaponRecommend(Clone)") ? "WeaponRecommend(Clone)" : Play.Exists("OneMaoPack(Clone)") ? "OneMaoPack(Clone)" : null);
	}

	[Fact]
	public void EachOfferShowsOncePerSessionAndTheOneMaoNeverAfterBuying()
	{
		PlayerConfiguration player = Play.Player(49);
		player.cnWeaponRecommendStartTime = DateTime.Now.Ticks.ToString();
		Play.Session(player).IMSI = "CM";
		// Each Play.Open is a new visit in the same session: the recommendation shows on the
		// first, the one-mao offer on the second, and neither on the third.
		Play.Open();
		Assert.True(Play.Exists("WeaponRecommend(Clone)"));
		Play.Open();
		Assert.False(Play.Exists("WeaponRecommend(Clone)"));
		Assert.True(Play.Exists("OneMaoPack(Clone)"));
		Play.Open();
		Assert.False(Play.Exists("OneMaoPack(Clone)"));
		// After buying, even a new session with the recommendation marked as shown brings no
		// one-mao offer.
		player.hasBuyOneMaoPack = true;
		Play.Session(player).IMSI = "CM";
		GameSetting.GetInstance().hasShowCnWeaponRecommend = true;
		Play.Open();
		Assert.False(Play.Exists("OneMaoPack(Clone)"));
	}

	[Fact]
	public void TheUpdateCompensationAndChrisFollowTheSeason()
	{
		// The expectation depends on the machine's month, so the test checks the December path in
		// December and the other path the rest of the year.
		bool december = DateTime.Now.Month == 12;
		PlayerConfiguration player = Play.Player(49);
		player.exp = 1000;
		player.canRecieveV90Update = true;
		GameEntry map = Play.Map(player, 0.9);
		Assert.Equal(december, map.v90UpdateCompensatic.activeSelf);
		Assert.Equal(december, Play.Saved().hasRecieveV90Update);
		Assert.Equal(december, map.chrisObject.activeSelf);
		Assert.False(Play.Exists("ChrisTutorials"));
		// The compensation shows only on the first visit; the Chris tutorial follows on the
		// reopen, and its state becomes 1.
		map = Play.Open();
		Assert.False(map.v90UpdateCompensatic.activeSelf);
		Assert.Equal(december, Play.Exists("ChrisTutorials"));
		Assert.Equal(december ? 1 : 0, GameSetting.GetInstance().playerConfiguration.chrisTutorialsState);
	}

	/// <summary>
	/// Roll 0.3 pops the Pack16 offer and 0.5 does not, in line with a 40 percent chance. Owning
	/// both pack weapons both stops the popup and hides the pack button.
	/// </summary>
	[Theory]
	[InlineData(0.3, false, "Pack1")]
	[InlineData(0.5, false, null)]
	[InlineData(0.3, true, null)]
	public void ThePack16OfferPopsFortyPercentOfVisitsWhileAPackIsLeft(double roll, bool ownsBoth, string shown)
	{
		PlayerConfiguration player = Play.Player(49);
		PlayerConfiguration.MissionInfo saved = new PlayerConfiguration.MissionInfo();
		saved.index = 2;
		saved.x = 10;
		player.missionInfoList = new PlayerConfiguration.MissionInfo[] { saved };
		Play.Session(player, roll);
		GameSetting.GetInstance().weaponWithName("bolt_2").owned = ownsBoth;
		GameSetting.GetInstance().weaponWithName("M249_2").owned = ownsBoth;
		GameEntry map = Play.Open();
		Assert.Equal(shown, Play.Exists("Pack16(Clone)") ? "Pack1" : null);
		Assert.Equal(!ownsBoth, map.pack16Btn.activeSelf);
	}

	[Theory]
	[InlineData(49, false, true)]
	[InlineData(48, false, false)]
	[InlineData(49, true, false)]
	public void EscapeSavesAndExitsAfterTheTutorialWhenTheTopBarAllows(int state, bool loading, bool exits)
	{
		GameEntry map = Play.Map(Play.Player(state));
		map.topBarLogic.loading.SetActive(loading);
		// The save file is deleted first, so its return proves Escape saved the player. State 49
		// with the top bar idle exits, 48 does not, and an active loading object blocks the exit.
		System.IO.File.Delete(System.IO.Path.Combine(Application.persistentDataPath, "player.xml"));
		Host.Command("key Escape");
		Assert.Equal(exits, Play.log.ToString().Contains("Quit"));
		Assert.Equal(exits, System.IO.File.Exists(System.IO.Path.Combine(Application.persistentDataPath, "player.xml")));
	}

	[Fact]
	public void HoldingRateFourSecondsOpensTheGiftDialogAndNoStorePage()
	{
		Play.Map(Play.Player(0));
		Host.Command("GameEntry OnPressRateBtn");
		// 3.7 seconds of holding is not enough; one more second makes 4.7, past four, so the later
		// ClickRate opens the gift dialog and no store page.
		Host.Command("wait 3.7");
		Assert.DoesNotContain("ShowGiftDialog", Play.log.ToString());
		Host.Command("wait 1");
		Host.Command("GameEntry OnReleaseRateBtn");
		Host.Command("GameEntry ClickRate");
		Assert.Contains("ShowGiftDialog", Play.log.ToString());
		Assert.DoesNotContain("OpenURL", Play.log.ToString());
		// A short press followed by a 5 second wait opens the store page; Split giving 2 parts
		// shows the gift dialog was logged only once.
		Host.Command("GameEntry OnPressRateBtn");
		Host.Command("GameEntry OnReleaseRateBtn");
		Host.Command("wait 5");
		Host.Command("GameEntry ClickRate");
		Assert.Equal(2, Play.log.ToString().Split("ShowGiftDialog").Length);
		Assert.Contains("OpenURL market://details?id=com.lantevan.hellzombie", Play.log.ToString());
	}
}
