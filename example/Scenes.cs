/*
 * Builds the map and profile scenes in code when a level is built, by making named objects under a
 * parent, adding components and setting their public fields to the objects they use. BuildMap
 * hangs most of the UI under one UIRoot object and gives its references to the GameEntry
 * component. Objects made through Template, View and MapButton go into a shared list and are all
 * destroyed in one pass at the end of BuildMap, so that pass has to run after every template is
 * made. BuildProfile makes only a ProfileManager with its labels and slider.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The scenes as the engine loads them: each script on its object, its fields wired to the objects
/// and templates that it uses. Blank placeholders stand for the art.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Objects made through Template during one BuildMap; the list is emptied at the end of that
	/// build, so it stays empty between builds.
	/// </summary>
	static List<GameObject> templates = new List<GameObject>();

	public static void BuildMap()
	{
		// The root has no parent, and `ui` is the parent of nearly every object below;
		// `entry.root` is the UIRoot on this root object, not on GameEntry's own object.
		GameObject uiRoot = Make("UIRoot", null);
		Transform ui = uiRoot.transform;
		// The object must keep the name "GameEntry": DebugMapButton, MapButton and
		// MissionInfoController look it up with GameObject.Find by that name to send it their
		// messages.
		GameEntry entry = Make("GameEntry", ui).AddComponent<GameEntry>();
		entry.root = uiRoot.AddComponent<UIRoot>();

		entry.mapButtonPanel = Make("MapButtonPanel", ui).transform;
		// The four map buttons are templates, each carrying a MapButton whose colorChangerSprie is
		// a UISprite on the same object.
		entry.killAllMapButton = MapButton("KillAllMapButton");
		entry.protectMapButton = MapButton("ProtectMapButton");
		entry.bossMapButton = MapButton("BossMapButton");
		entry.timeLimitMapButton = MapButton("TimeLimitMapButton");
		entry.mapButton = Template("DebugMapButton");
		entry.mapButton.AddComponent<DebugMapButton>();
		// DebugMission starts inactive, and the panel made under it is inactive in the hierarchy
		// until DebugMission itself is activated.
		entry.debugMissionGameObject = Make("DebugMission", ui, 0, 0, false);
		entry.debugMapButtonPanel = Make("DebugMapButtonPanel", entry.debugMissionGameObject.transform).transform;
		// With cellHeight 30, maxPerLine 2 and the default cellWidth 200, Reposition puts child 3
		// at column 1 and row 1, so at local (200, -30).
		UIGrid grid = entry.debugMapButtonPanel.gameObject.AddComponent<UIGrid>();
		grid.cellHeight = 30;
		grid.maxPerLine = 2;

		// A view template: its MissionInfoController writes into the UILabel that View puts on the
		// same object.
		entry.missionInfoObject = View<MissionInfoController>("MissionInfo").gameObject;
		entry.missionInfoParent = Make("MissionInfoParent", ui).transform;
		entry.specialOffParent = Make("PopupParent", ui).transform;

		// The bar sits at y 280 under the UI root; the cash label is 200 to its left and the gold
		// label 200 to its right.
		GameObject topBar = Make("TopBar", ui, 0, 280);
		entry.topBarLogic = topBar.AddComponent<TopBarLogic>();
		entry.topBarLogic.cashLabel = Label("CashLabel", topBar.transform, -200, 0);
		entry.topBarLogic.goldLabel = Label("GoldLabel", topBar.transform, 200, 0);
		// Loading starts inactive, so TopBarLogic.canGoBack returns true until showLoading
		// activates it.
		entry.topBarLogic.loading = Make("Loading", topBar.transform, 0, 0, false);
		entry.topBarCashObject = Make("TopBarCash", topBar.transform, -250, 0);
		// Both money icons get a TweenScale that starts disabled, so Host.Frame neither starts nor
		// updates it while the flag is off.
		entry.topBarCashObject.AddComponent<TweenScale>().enabled = false;
		entry.topBarGoldObject = Make("TopBarGold", topBar.transform, 150, 0);
		entry.topBarGoldObject.AddComponent<TweenScale>().enabled = false;

		// The notification starts inactive, and its UILabel must be on the same object because
		// setWeaponInfo finds it with GetComponent.
		entry.newWeaponNotification = Make("NewWeaponNotification", ui, 0, 0, false).AddComponent<NewWeaponNotification>();
		entry.newWeaponNotification.gameObject.AddComponent<UILabel>();
		entry.newSprite = Make("NewSign", ui).AddComponent<UISprite>();
		entry.spinnerBtn = Make("SpinnerButton", ui, -400, -250);
		entry.spinnerNewSignObject = Make("SpinnerNewSign", entry.spinnerBtn.transform);
		entry.bankBtn = Make("BankButton", ui, 400, -250);
		entry.tvBtn = Make("TvButton", ui, 400, 200);
		entry.goldenBarBtn = Make("GoldenBarButton", ui, -400, 200);
		entry.fromFirstLoadObject = Make("FromFirstLoad", ui, 0, 0, false);
		entry.vungleButton = Make("VungleButton", ui);
		entry.vungleGold = Make("VungleGold", ui);
		entry.specialOffBtn = Make("SpecialOffButton", ui);
		entry.dailyTaskBtn = Make("DailyTaskButton", ui);
		entry.dailyTaskBtn.AddComponent<TweenScale>();
		entry.onlineRewardBtn = Make("OnlineRewardButton", ui);
		entry.onlineRewardBtn.AddComponent<TweenRotation>();
		entry.pack16Btn = Make("Pack16Button", ui);
		entry.newActivityBtn = Make("NewActivityButton", ui);
		entry.chrisObject = Make("Chris", ui, 300, 0);
		// Both signs carry the name "ChrisSign", one under the UI root and one under the spinner
		// button, so the name alone does not tell them apart.
		entry.chrisSigns = new GameObject[] { Make("ChrisSign", ui), Make("ChrisSign", entry.spinnerBtn.transform) };
		entry.v90UpdateCompensatic = Make("UpdateCompensation", ui, 0, 0, false);
		// chrisTutorials is made inactive under the tutorials object; ShowChris is what turns it
		// on.
		PlayerTutorialsController tutorials = Make("PlayerTutorials", ui).AddComponent<PlayerTutorialsController>();
		tutorials.chrisTutorials = Make("ChrisTutorials", tutorials.transform, 0, 0, false);

		// These view templates each pair a controller with a UILabel on one object, because every
		// updateData reads that label with GetComponent.
		entry.specialOffObject = View<SpecialOffPopupController>("SpecialOff").gameObject;
		entry.dailyTaskObject = View<DailyTaskViewController>("DailyTasks").gameObject;
		entry.failRecommendObject = View<FailRecommendViewController>("FailRecommend").gameObject;
		entry.luckOfMoneyGameObject = View<LuckOfMoneyController>("LuckOfMoney").gameObject;
		entry.endlessSniperMissionGameObject = View<EndlessSniperMissionViewController>("EndlessSniper").gameObject;
		// These three templates carry no components, only their names.
		entry.cnWeaponRecommendPopupGameObject = Template("WeaponRecommend");
		entry.bigPackPopupGameObject = Template("BigPack");
		entry.oneMaoPopupGameObject = Template("OneMaoPack");
		entry.oneMaoPopupGameObject.AddComponent<OneMaoPackViewController>();
		entry.newActivityObject = Template("NewActivity");
		// pack1 and pack2 are made as children of the template rather than of the UI root.
		Pack06ViewController pack = Template("Pack16").AddComponent<Pack06ViewController>();
		pack.pack1 = Make("Pack1", pack.transform);
		pack.pack2 = Make("Pack2", pack.transform);
		entry.pack16Object = pack.gameObject;

		// Under RewardParent the cash icon sits at x -60 and the gold icon at x 60, each with its
		// label 20 below it; the time label is 60 below the parent and the collect button 100
		// below the template.
		OnlineRewardsViewController rewards = Template("OnlineRewards").AddComponent<OnlineRewardsViewController>();
		rewards.rewardParent = Make("RewardParent", rewards.transform);
		rewards.cashObject = Make("Cash", rewards.rewardParent.transform, -60, 0);
		rewards.cashLabel = Label("CashLabel", rewards.cashObject.transform, 0, -20);
		rewards.goldObject = Make("Gold", rewards.rewardParent.transform, 60, 0);
		rewards.goldLabel = Label("GoldLabel", rewards.goldObject.transform, 0, -20);
		rewards.timeLabel = Label("TimeLabel", rewards.rewardParent.transform, 0, -60);
		rewards.unlockWord = Make("UnlockWord", rewards.transform);
		rewards.collectBg = Make("CollectButton", rewards.transform, 0, -100).AddComponent<UISprite>();
		rewards.collectBg.spriteName = "grayBtn";
		entry.onlineRewardObject = rewards.gameObject;

		// Each switch is a child of the settings panel and sends its function name to the panel
		// with the new on-state; a switch starts in ON, so its first click sends false.
		PanelSettingController settings = Make("PanelSetting", ui).AddComponent<PanelSettingController>();
		settings.soundSwitch = Switch("SoundSwitch", settings.gameObject, "OnUpdateSound");
		settings.musicSwitch = Switch("MusicSwitch", settings.gameObject, "OnUpdateMusic");
		Make("RatePopup", ui).AddComponent<RateController>();

		// The six digit objects get NumSign components in array order, and the lines below assign
		// them by index, so reordering `digits` would wire the wrong objects to num11 through
		// num33.
		NumGroupSign group = Make("Digits", ui).AddComponent<NumGroupSign>();
		string[] digits = { "Num11", "Num21", "Num22", "Num31", "Num32", "Num33" };
		NumSign[] signs = new NumSign[digits.Length];
		for(int i = 0; i < digits.Length; i++)
		{
			GameObject digit = Make(digits[i], group.transform);
			// Each digit gets its own Renderer and a new Material, whose _Num float is what
			// Host.Show prints.
			digit.AddComponent<Renderer>().material = new Material();
			signs[i] = digit.AddComponent<NumSign>();
		}
		group.num11 = signs[0];
		group.num21 = signs[1];
		group.num22 = signs[2];
		group.num31 = signs[3];
		group.num32 = signs[4];
		group.num33 = signs[5];

		// The atlas holds a single sprite, "icon", with an inner rect of 200 by 100 (a 2:1 ratio).
		UIAtlas atlas = Make("Atlas", ui).AddComponent<UIAtlas>();
		UIAtlas.Sprite icon = new UIAtlas.Sprite();
		icon.name = "icon";
		icon.inner.width = 200;
		icon.inner.height = 100;
		atlas.spriteList.Add(icon);
		// One icon is fitted against an anchor scaled to 100 by 100 and the other against fixed
		// bounds of 150 by 150, and both use the same atlas sprite.
		GameObject anchor = Make("FitAnchor", ui);
		anchor.transform.localScale = new Vector3(100, 100, 1);
		UISprite fitted = Make("FitIcon", ui).AddComponent<UISprite>();
		fitted.atlas = atlas;
		fitted.spriteName = "icon";
		fitted.gameObject.AddComponent<ScaleToFitBound>().anchor = anchor.transform;
		UISprite bounded = Make("FitBoundsIcon", ui).AddComponent<UISprite>();
		bounded.atlas = atlas;
		bounded.spriteName = "icon";
		bounded.gameObject.AddComponent<ScaleToFitBound>().bounds = new Vector2(150, 150);

		// Templates stay out of the scene, as prefabs do; Instantiate copies them in.
		foreach(GameObject template in templates)
		{
			// This runs last so that no template is destroyed while later lines still add
			// components or children to it; GameEntry's fields keep their references to the
			// templates.
			Object.Destroy(template);
		}
		// Emptied so the next BuildMap does not destroy this build's templates a second time.
		templates.Clear();
	}

	public static void BuildProfile()
	{
		// The profile's root has no parent; its labels are all children at (0, 0), and LevelRate
		// carries a UISlider.
		ProfileManager profile = Make("ProfileManager", null).AddComponent<ProfileManager>();
		profile.level = Label("Level", profile.transform, 0, 0);
		profile.levelRateProgress = Make("LevelRate", profile.transform).AddComponent<UISlider>();
		profile.missions = Label("Missions", profile.transform, 0, 0);
		profile.kills = Label("Kills", profile.transform, 0, 0);
		profile.deaths = Label("Deaths", profile.transform, 0, 0);
		profile.headshots = Label("Headshots", profile.transform, 0, 0);
	}

	/// <summary>
	/// A null parent makes a root object; x and y are local to the parent; the active flag is
	/// applied last, so passing false yields an object that is already inactive when returned.
	/// </summary>
	static GameObject Make(string name, Transform parent, float x = 0, float y = 0, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		go.SetActive(active);
		return go;
	}

	static UILabel Label(string name, Transform parent, float x, float y)
	{
		// A labelled child at a local position, always created active.
		return Make(name, parent, x, y).AddComponent<UILabel>();
	}

	static GameObject Template(string name)
	{
		// The object is made at the root and recorded for destruction, and only the end of
		// BuildMap destroys the recorded objects.
		GameObject go = Make(name, null);
		templates.Add(go);
		return go;
	}

	// A popup that shows what it is handed on its own label.
	static T View<T>(string name) where T : Component, new()
	{
		// The label goes on the same object as T because each view controller reads it with
		// GetComponent<UILabel>().
		GameObject go = Template(name);
		go.AddComponent<UILabel>();
		return go.AddComponent<T>();
	}

	static GameObject MapButton(string name)
	{
		GameObject go = Template(name);
		// The sprite is added on the button's own object and kept as the MapButton's
		// colorChangerSprie.
		go.AddComponent<MapButton>().colorChangerSprie = go.AddComponent<UISprite>();
		return go;
	}

	static SnipUISwitcher Switch(string name, GameObject target, string functionName)
	{
		// The switch becomes a child of its target and later sends functionName to that same
		// object.
		SnipUISwitcher switcher = Make(name, target.transform).AddComponent<SnipUISwitcher>();
		switcher.target = target;
		switcher.functionName = functionName;
		return switcher;
	}
}
