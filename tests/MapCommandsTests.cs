/*
 * Drives the map screen through Host.Command strings, each naming a scene object and a method on
 * it, with an optional argument after the method name. Each test first builds a player with
 * Play.Player and opens the map with Play.Map; some reopen it with Play.Open before a second
 * command. Results are read back from Application.loadedLevelName, the LevelController and
 * GameSetting singletons, objects found by name, and Play.log, which holds Debug.Log lines from
 * the run.
 */
using System;
using UnityEngine;
using Xunit;

// What the player does on the map screen (GameEntry).
public class MapCommandsTests
{
	/// <summary>
	/// Each row gives the command, the level expected in Application.loadedLevelName, the value
	/// expected in LevelController's transmitObject (null when nothing is handed on), and whether
	/// the top bar's loading object ends active; for example, OnPushToBankLuckOfMoneyCash loads
	/// shop with bank_cash.
	/// </summary>
	[Theory]
	[InlineData("OnEquipManager", "Equip", null, true)]
	[InlineData("OnCasinoTable", "CasinoTable", null, false)]
	[InlineData("OnPushToBankMap", "shop", "bank", true)]
	[InlineData("OnPushToBankLuckOfMoneyCash", "shop", "bank_cash", true)]
	[InlineData("OnTest", "Loading", null, false)]
	public void TheOtherScreensAreLoadedWithTheLoadingShown(string method, string level, string handedOn, bool loading)
	{
		GameEntry map = Play.Map(Play.Player(49));
		GameObject loadingObject = map.topBarLogic.loading;
		Host.Command("GameEntry " + method);
		Assert.Equal(level, Application.loadedLevelName);
		Assert.Equal(handedOn, LevelController.GetInstance().transmitObject);
		Assert.Equal(loading, loadingObject.activeSelf);
		// The host is expected to log that it has no scene for each of these levels.
		Assert.Contains("No scene for level " + level, Play.log.ToString());
	}

	[Fact]
	public void TheBankRemembersWhereItWasOpenedFrom()
	{
		Play.Map(Play.Player(49));
		Host.Command("GameEntry OnPushToBankMap");
		Assert.Equal(GameSetting.BANK_SOURCE.MAP, GameSetting.GetInstance().bankSource);
		// Reopening gives the second command a fresh map, while the GameSetting singleton keeps
		// the MAP value until OnPushToBank overwrites it.
		Play.Open();
		Host.Command("GameEntry OnPushToBank");
		Assert.Equal(GameSetting.BANK_SOURCE.BOTTOMPANEL, GameSetting.GetInstance().bankSource);
	}

	[Fact]
	public void AMapButtonShowsItsMissionWhosePlayStartsIt()
	{
		PlayerConfiguration player = Play.Player(49);
		Play.Map(player);
		Host.Command("BossMapButton(Clone) OnClick");
		Assert.Equal("Mission_2 boss 1", Host.Find("MissionInfo_C").GetComponent<UILabel>().text);
		Host.Command("MissionInfo_C OnPlay");
		// OnPlay hands mission 2's static content to LevelController, queues factory as the level
		// after Loading, and logs the DCLevels begin line with the index and name.
		Assert.Same(GameSetting.GetInstance().staticMissionContent.missions[2], LevelController.nextMission);
		Assert.Equal("factory", LevelController.GetInstance().levelAfterLoading);
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Contains("DCLevels.begin 2 Mission_2", Play.log.ToString());
	}

	[Fact]
	public void TheTutorialAndDebugButtonsStartTheirMissions()
	{
		Play.Map(Play.Player(20));
		Host.Command("GameEntry OnShowTutorials1MissionInfo");
		Assert.Equal("Tutorials_1 killAll 1", Host.Find("MissionInfo_C").GetComponent<UILabel>().text);
		Host.Command("GameEntry OnStartTutorials1Story");
		Assert.Contains("DCLevels.begin 1 Tutorials_1", Play.log.ToString());
		Play.Open();
		// The test expects the debug button addressed as :101 to begin mission 100 and to load the
		// Loading level.
		Host.Command("DebugMapButton(Clone):101 OnClick");
		Assert.Contains("DCLevels.begin 100 Mission_100", Play.log.ToString());
		Assert.Equal("Loading", Application.loadedLevelName);
	}

	[Fact]
	public void DebugTogglesTheMissionPanelAndResetsThePlayer()
	{
		Play.Map(Play.Player(49));
		// OnDebug toggles the panel: the first call makes DebugMapButtonPanel findable, and the
		// second removes it again.
		Host.Command("GameEntry OnDebug");
		Assert.True(Play.Exists("DebugMapButtonPanel"));
		Host.Command("GameEntry OnDebug");
		Assert.False(Play.Exists("DebugMapButtonPanel"));
		// OnDebugReset puts tutorialsState back to 0 and reloads map, where the first tutorial
		// story button shows again.
		Host.Command("GameEntry OnDebugReset");
		Assert.Equal(0, GameSetting.GetInstance().playerConfiguration.tutorialsState);
		Assert.Equal("map", Application.loadedLevelName);
		Assert.True(Play.Exists("Tutorials_Story_0"));
	}

	/// <summary>
	/// Rows give the command, the clone's name, its parent, the z its localPosition must have, and
	/// the label text, or null to skip that check. Each popup gets its own depth, from -140 down to
	/// -550.
	/// </summary>
	[Theory]
	[InlineData("OnSpecialOff", "SpecialOff(Clone)", "PopupParent", -140, "0 0")]
	[InlineData("OnDailyTasks", "DailyTasks(Clone)", "PopupParent", -140, "1 0 2")]
	[InlineData("OnOnlineRewards", "OnlineRewards(Clone)", "PopupParent", -140, null)]
	[InlineData("ShowLuckOfMoney 300,4", "LuckOfMoney(Clone)", "PopupParent", -140, "300 4")]
	[InlineData("OnEndlessSniper", "EndlessSniper(Clone)", "MissionInfoParent", -140, "1")]
	[InlineData("OnShowCNWeaponRecommend", "WeaponRecommend(Clone)", "MissionInfoParent", -180, null)]
	[InlineData("OnShowBigPack", "BigPack(Clone)", "MissionInfoParent", -220, null)]
	[InlineData("OnShowOneMao", "OneMaoPack(Clone)", "MissionInfoParent", -260, null)]
	[InlineData("OnShowPack16", "Pack16(Clone)", "MissionInfoParent", -300, null)]
	[InlineData("OnShowNewActivity", "NewActivity(Clone)", "MissionInfoParent", -550, null)]
	public void EachPopupOpensAtItsPlaceAndDepth(string command, string name, string parent, float z, string label)
	{
		PlayerConfiguration player = Play.Player(0);
		// These daily task values reach the DailyTasks label as 1 0 2.
		player.dailyTasks = new int[] { 1, 0, 2 };
		Play.Map(player);
		Host.Command("GameEntry " + command);
		GameObject popup = Host.Find(name);
		Assert.Equal(parent, popup.transform.parent.gameObject.name);
		Assert.Equal(new Vector3(0, 0, z), popup.transform.localPosition);
		Assert.True(popup.activeInHierarchy);
		// With a null label both sides are null, so rows without label text pass without reading a
		// UILabel.
		Assert.Equal(label, label == null ? null : popup.GetComponent<UILabel>().text);
	}

	[Fact]
	public void AfterAPaymentTheSideButtonsAndTopBarFollowThePlayer()
	{
		GameEntry map = Play.Map(Play.Player(49));
		// The special offer starts hidden for this player; OnPaySuccess must re-read the player
		// changed below for the later assertions to hold.
		Assert.False(map.specialOffBtn.activeSelf);
		PlayerConfiguration player = GameSetting.GetInstance().playerConfiguration;
		player.completeMissionsCount = 10;
		// All three daily tasks at 2 hide the daily task button, unlike 0 0 0 in MapTests, which
		// leaves it shown.
		player.dailyTasks = new int[] { 2, 2, 2 };
		player.cash = 750;
		// The refresh must put this scale back to 1,1,1.
		map.dailyTaskBtn.transform.localScale = new Vector3(2, 2, 2);
		Host.Command("GameEntry OnPaySuccess");
		Assert.True(map.specialOffBtn.activeSelf);
		Assert.False(map.dailyTaskBtn.activeSelf);
		Assert.Equal(new Vector3(1, 1, 1), map.dailyTaskBtn.transform.localScale);
		Assert.Equal("750", map.topBarLogic.cashLabel.text);
	}

	[Fact]
	public void UpdatesHideButtonsWithNothingToShowAndBoughtItemsAreEquipped()
	{
		PlayerConfiguration player = Play.Player(49);
		player.packItems = new string[] { "medkit" };
		GameEntry map = Play.Map(player);
		GameSetting.GetInstance().showNewActivity = 1;
		Host.Command("GameEntry updateNewActivity");
		Assert.True(map.newActivityBtn.activeSelf);
		GameSetting.GetInstance().showNewActivity = 0;
		Host.Command("GameEntry updateNewActivity");
		Assert.False(map.newActivityBtn.activeSelf);
		GameSetting.GetInstance().weaponWithName("bolt_2").owned = true;
		GameSetting.GetInstance().weaponWithName("M249_2").owned = true;
		Host.Command("GameEntry updatePack16");
		Assert.False(map.pack16Btn.activeSelf);
		// Only an item in packItems is equipped: grenade is not held, so equipItem stays null,
		// while the held medkit is saved as equipped.
		Host.Command("GameEntry tryEquipAutomatic grenade");
		Assert.Null(Play.Saved().equipItem);
		Host.Command("GameEntry tryEquipAutomatic medkit");
		Assert.Equal("medkit", Play.Saved().equipItem);
		Host.Command("GameEntry OnFreeGold");
		Assert.Contains("ShowVideoAd: no video, no gold", Play.log.ToString());
	}
}
