/*
 * Runs the main map scene. Start applies sound and cursor settings, builds the debug mission
 * buttons and then places either the story mission buttons or a single tutorial mission button. It
 * then decides which popups to open, and the local popSomething flag keeps the later optional ones
 * (the Chris tutorial and the pack16 popup) from stacking on an earlier one. Story button
 * positions are stored in playerConfiguration.missionInfoList through GetMissionPosition and
 * AddMissionPosition, so each mission keeps its spot across visits. Update handles Escape, a
 * press-and-hold gift timer and the online-reward spin. The other public methods are UI callbacks
 * that load scenes or instantiate popup prefabs under specialOffParent or missionInfoParent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameEntry : MonoBehaviour {
	
	/// <summary>
	/// GenerateStory uses its fixed width to bound the random x range of new mission buttons.
	/// </summary>
	public UIRoot root;

	/// <summary>
	/// Toggled by OnDebug and kept in step with whether debugMissionGameObject is active.
	/// </summary>
	public bool debugMission = false;

	/// <summary>
	/// Prefab for the debug buttons; each clone carries a DebugMapButton whose missionIndex is set
	/// in generateDebugStory.
	/// </summary>
	public GameObject mapButton;

	/// <summary>
	/// Parent for every story and tutorial mission button created in Start and GenerateStory.
	/// </summary>
	public Transform mapButtonPanel;

	/// <summary>
	/// Also used for both tutorial mission buttons, not only for story missions of type killAll.
	/// </summary>
	public GameObject killAllMapButton;

	public GameObject protectMapButton;

	public GameObject bossMapButton;
	
	public GameObject timeLimitMapButton;

	public GameObject debugMissionGameObject;

	public Transform debugMapButtonPanel;

	/// <summary>
	/// Instantiated by OnShowMissionInfo, which fills its MissionInfoController.
	/// </summary>
	public GameObject missionInfoObject;

	/// <summary>
	/// Parent for the mission info panel and for the endless, recommendation, pack and activity
	/// popups.
	/// </summary>
	public Transform missionInfoParent;
	
	public TopBarLogic topBarLogic;

	public NewWeaponNotification newWeaponNotification;

	public UISprite newSprite;
	
	public GameObject spinnerBtn;
	
	public GameObject bankBtn;
	
	public GameObject tvBtn;

	public GameObject goldenBarBtn;
	
	public bool canGoBack = false;
	
	public GameObject clickMask;

	public GameObject fromFirstLoadObject;
	
	public GameObject vungleButton;
	
	public GameObject vungleGold;
	
	public GameObject vungleGoldFlyObject;

	public GameObject vungleGoldWord;

	public GameObject topBarGoldObject;

	public GameObject topBarCashObject;

	public GameObject spinnerNewSignObject;

	public GameObject ratePopupObject;

	public GameObject specialOffObject;

	public Transform specialOffParent;

	public GameObject specialOffBtn;

	public GameObject dailyTaskObject;

	public GameObject dailyTaskBtn;

	public GameObject onlineRewardObject;

	public GameObject onlineRewardBtn;

	public GameObject failRecommendObject;

	public GameObject luckOfMoneyGameObject;

	public GameObject endlessSniperMissionGameObject;

	public GameObject cnWeaponRecommendPopupGameObject;

	public GameObject bigPackPopupGameObject; 

	public GameObject oneMaoPopupGameObject;

	public GameObject chrisObject;
	
	/// <summary>
	/// Shown or hidden together with chrisObject in Start, depending on isChris.
	/// </summary>
	public GameObject[] chrisSigns;

	public GameObject mm201501Pack;

	public GameObject v53UpdateCompensatic;

	public GameObject v90UpdateCompensatic;

	public GameObject pack16Object;

	public GameObject newActivityObject;

    /// <summary>
    /// Only ever hidden in this class, by updatePack16.
    /// </summary>
    public GameObject pack16Btn;
    public GameObject newActivityBtn;

	/// <summary>
	/// Set by OnPressRateBtn, cleared on release or when the hold reaches OpenTrigger.
	/// </summary>
	private bool startOpenTimer = false;

	/// <summary>
	/// Becomes true once the gift dialog opens during a hold, which makes ClickRate return early;
	/// OnPressRateBtn clears it again.
	/// </summary>
	private bool isOpenSuccess = false;


	//rate 计数器
	private float giftOpenTimer = 0;

	/// <summary>
	/// Seconds the rate button has to stay pressed before OpenGiftDialog runs from Update.
	/// </summary>
	private const float OpenTrigger = 4.0f;
	
	static bool isShowAd = true;

	void Start () {
		// Passes the current player level to DCAccount before any scene setup runs.
		DCAccount.setLevel(GameSetting.GetInstance().playerConfiguration.GetLevel());
		
		bool popSomething = false;
		if(GameSetting.GetInstance().playerConfiguration.isSoundOn)
		{
			NGUITools.soundVolume = 1;
		}else{
			NGUITools.soundVolume = 0;
		}
		GameSetting.GetInstance().checkTime();

		// The debug buttons are built on every start; OnDebug only shows or hides the panel that
		// holds them.
		generateDebugStory();
		
		Screen.lockCursor = false;
		Screen.showCursor = true;
		
		// needShowEndless is worked out through Start but never read.
		bool needShowEndless = true;
		// The flag is read once and reset below, so fromFirstLoadObject appears only on the first
		// entry after it was set.
		if(GameSetting.GetInstance().notShowAdThisSession)
		{
			needShowEndless = true;
			fromFirstLoadObject.SetActive(true);
		}
		else{
			needShowEndless = false;
		}
		GameSetting.GetInstance().notShowAdThisSession = false;
		
		// All side buttons start hidden; only the branch for finished tutorials turns them back
		// on.
		vungleButton.SetActive(false);
		vungleGold.SetActive(false);
		specialOffBtn.SetActive(false);
		dailyTaskBtn.SetActive(false);
		onlineRewardBtn.SetActive(false);
		
		// Above 48 the full map is built; 15 or lower gives tutorial mission 0, and 16 to 48 gives
		// mission 1, so a state of 20 yields only the button named Tutorials_Story_1.
		if(GameSetting.GetInstance().playerConfiguration.tutorialsState>48)
		{	
			GenerateStory();
			
			if(GameSetting.GetInstance().playerConfiguration.completeMissionsCount>=10)
			{
				specialOffBtn.SetActive(true);
			}
			if(!GameSetting.GetInstance().dailyTaskController.isAllCollect())
			{
				dailyTaskBtn.SetActive(true);
			}
			onlineRewardBtn.SetActive(true);
			
			// The scale tween pulses the daily task button only while a finished task still has an
			// unclaimed reward.
			if(GameSetting.GetInstance().dailyTaskController.hasCompletedMissionButNotGetReward())
			{
				dailyTaskBtn.GetComponent<TweenScale>().enabled = true;
			}else{
				dailyTaskBtn.GetComponent<TweenScale>().enabled = false;
			}
			
			// Same spin rule that Update applies every frame; when the tween is turned off, the
			// rotation is reset so the button does not stay tilted.
			if(CountdownTimer.IsEnd())
			{
				onlineRewardBtn.GetComponent<TweenRotation>().enabled = true;
			}else
			{
				onlineRewardBtn.transform.localRotation = Quaternion.identity;
				onlineRewardBtn.GetComponent<TweenRotation>().enabled = false;
			}
		}
		else if(GameSetting.GetInstance().playerConfiguration.tutorialsState <= 15)
		{
			needShowEndless = false;
			
			// The tutorial button sits at the panel centre, and its MapButton gets mission index
			// 0; the next branch does the same with index 1.
			GameObject missionObject = Instantiate(killAllMapButton) as GameObject;
			
			missionObject.name = "Tutorials_Story_0";
			missionObject.transform.parent = mapButtonPanel.transform;
			missionObject.transform.localScale = new Vector3(1,1,1);
			missionObject.transform.localRotation = Quaternion.identity;
			missionObject.transform.localPosition =new Vector3(0,0,-1);
			missionObject.GetComponent<MapButton>().missionIndex =0;
		}
		else{
			needShowEndless = false;
			
			GameObject missionObject = Instantiate(killAllMapButton) as GameObject;
			
			missionObject.name = "Tutorials_Story_1";
			missionObject.transform.parent = mapButtonPanel.transform;
			missionObject.transform.localScale = new Vector3(1,1,1);
			missionObject.transform.localRotation = Quaternion.identity;
			missionObject.transform.localPosition =new Vector3(0,0,-1);
			missionObject.GetComponent<MapButton>().missionIndex =1;
		}
			
		//notificatin
		if(LevelController.GetInstance().transmitObject!= null &&
			LevelController.GetInstance().transmitObject is UserWeapon)
		{
			// A UserWeapon left in transmitObject by the previous scene is announced here and then
			// cleared, so it appears only once, and the special offer below is skipped for this
			// visit.
			popSomething = true;
			
			newWeaponNotification.gameEntry =this;
			newWeaponNotification.setWeaponInfo((UserWeapon)LevelController.GetInstance().transmitObject);
			newWeaponNotification.gameObject.SetActive(true);
			LevelController.GetInstance().transmitObject = null;
			
			needShowEndless = false;
		}
		else{
			bool hasShowSomething = false;
			// hasShowSomething is false at this point, so only needPopupSpecialOff and
			// isTutorialsOver decide; OnSpecialOff clears needPopupSpecialOff, so the automatic
			// popup does not come back.
			if(!hasShowSomething && GameSetting.GetInstance().needPopupSpecialOff && GameSetting.GetInstance().isTutorialsOver)
			{
				//specialOff
				OnSpecialOff();
				popSomething = true;
			}
		}
		
		if(GameSetting.GetInstance().hasNewWeapon())
		{
			newSprite.gameObject.SetActive(true);
		}else{
			newSprite.gameObject.SetActive(false);
		}
		
		//spinner ad
		if(GameSetting.GetInstance().playerConfiguration.freeSpinCount >0)
		{
			spinnerNewSignObject.SetActive(true);
		}else
		{
			spinnerNewSignObject.SetActive(false);
		}
		
		// Opens the fail recommendation after two or more failures; it does not set popSomething.
		checkFailRecommend();
		
		// The weapon recommendation is tried first, and the one-mao offer only when it did not
		// show; either one sets popSomething.
		if(GameSetting.GetInstance().playerConfiguration.tutorialsState>48)
		{
			if(!checkCNWeaponRecommend())
			{
				if(checkOneMao()){
					popSomething = true;
				}
			}
			else{
				popSomething = true;
			}
		}
		
		//compensatic
		if(GameSetting.GetInstance().isTutorialsOver 
		   && GameSetting.GetInstance().playerConfiguration.canRecieveV90Update
		   && !GameSetting.GetInstance().playerConfiguration.hasRecieveV90Update
		   && GameSetting.GetInstance().isChris){
			
			v90UpdateCompensatic.SetActive(true);
			
			// The received flag is saved right away, so the compensation popup opens only once per
			// player.
			GameSetting.GetInstance().playerConfiguration.hasRecieveV90Update = true;
			GameSetting.GetInstance().save();
			
			popSomething = true;
		}
		
		//chris
		if(!popSomething && GameSetting.GetInstance().isChris && GameSetting.GetInstance().playerConfiguration.GetLevel() > 1 && GameSetting.GetInstance().playerConfiguration.chrisTutorialsState <=3)
		{
			GameSetting.GetInstance().playerConfiguration.chrisTutorialsState = 1;
			PlayerTutorialsController ptc = GameObject.Find("PlayerTutorials").GetComponent<PlayerTutorialsController>();
			ptc.ShowChris();
			
			Debug.Log("ShowChris");
		}
		else if(GameSetting.GetInstance().playerConfiguration.chrisTutorialsState <=3)
		{
			GameSetting.GetInstance().playerConfiguration.chrisTutorialsState = 0;
		}
		
		if(GameSetting.GetInstance().isChris){
			chrisObject.SetActive(true);
			
			foreach(GameObject go in chrisSigns)
			{
				go.SetActive(true);
			}
		}else{
			chrisObject.SetActive(false);
			
			foreach(GameObject go in chrisSigns)
			{
				go.SetActive(false);
			}
		}
		
		//pack16
		updatePack16();
		
		// With nothing else shown, a valid tile index and the tutorial over, the pack16 popup
		// opens on about 40 percent of visits.
		if(!popSomething && UnityEngine.Random.Range(0.0f,1.0f)<0.4f && GameSetting.GetInstance().pack16TileIndex>=0 && GameSetting.GetInstance().isTutorialsOver)
		{
			OnShowPack16();
		}
	}

	private bool checkCNWeaponRecommend()
	{
		// Any IMSI outside these four values never gets this recommendation.
		if(GameSetting.GetInstance().IMSI != "MM" && GameSetting.GetInstance().IMSI != "UNICOM" && GameSetting.GetInstance().IMSI != "EGAME" && GameSetting.GetInstance().IMSI != "CM")
		{
			return false;
		}
		
		// Both times are turned from ticks into seconds; the stored start time is a tick count
		// kept as a string, and Int64.Parse throws if it is not numeric.
		long currentTime = DateTime.Now.ToLocalTime().Ticks/TimeSpan.TicksPerSecond;
		
		long serverTime = Int64.Parse(GameSetting.GetInstance().playerConfiguration.cnWeaponRecommendStartTime)/TimeSpan.TicksPerSecond;
		
		long passed = currentTime - serverTime;
		
		// A start time in the future, a start time of zero or less, or already owning the P90 all
		// skip the popup.
		if(passed < 0 || serverTime <= 0 || GameSetting.GetInstance().weaponWithName("P90").hasWeapon())
		{
			return false;
		}
		
		// The offer lasts 30 minutes (1800 s); for example, a start 600 s ago gives a delta of
		// 1200 and the popup can show, while 2000 s ago gives -200 and it cannot.
		long delta = 30*60 - passed;
		
		if(delta <0)
		{
			Debug.Log("delta<0:" + delta + " passed:" + passed);
			
			return false;
		}
		
		// hasShowCnWeaponRecommend limits this to one showing until that GameSetting flag is
		// cleared again.
		if(!GameSetting.GetInstance().hasShowCnWeaponRecommend)
		{
			OnShowCNWeaponRecommend();
			GameSetting.GetInstance().hasShowCnWeaponRecommend = true;
			
			return true;
		}
		
		return false;
	}
	
	private bool checkOneMao()
	{
		// Uses the same four IMSI values as checkCNWeaponRecommend, listed in a different order.
		if(GameSetting.GetInstance().IMSI != "MM" && GameSetting.GetInstance().IMSI != "UNICOM" && GameSetting.GetInstance().IMSI != "CM" && GameSetting.GetInstance().IMSI != "EGAME")
		{
			return false;
		}
		// Shown only to players who have not bought the one-mao pack, and only while
		// hasShowOneMaoRecommend is false.
		if(!GameSetting.GetInstance().playerConfiguration.hasBuyOneMaoPack && !GameSetting.GetInstance().hasShowOneMaoRecommend)
		{
				OnShowOneMao();
				GameSetting.GetInstance().hasShowOneMaoRecommend = true;
			
				return true;
		}
		return false;	
	}

	// Update is called once per frame
	void Update () {

		if(Input.GetKeyUp(KeyCode.Escape))
        {
			// Escape exits only when the top bar allows going back and the tutorial is over;
			// settings are saved before ThirdPartUtil.OnExit runs.
			if(topBarLogic.canGoBack())
			{
				if(GameSetting.GetInstance().isTutorialsOver)
				{
                    GameSetting.GetInstance().save();
					ThirdPartUtil.OnExit();
					
					Debug.Log("ThirdPartUtil.OnExit()");
				}
			}
		}
		
		if(startOpenTimer)
		{
			// Holding the rate button for 4 s opens the gift dialog, for example 2.5 s + 1.5 s of
			// frames; releasing earlier resets the count through OnReleaseRateBtn.
			giftOpenTimer += Time.deltaTime;
			if(giftOpenTimer >= OpenTrigger)
			{
				giftOpenTimer = 0;
				startOpenTimer = false;				
				
				OpenGiftDialog();
			}
		}
		
		// Checked every frame, so the online-reward button starts spinning as soon as the
		// countdown ends while the map is open.
		if(CountdownTimer.IsEnd())
		{
			onlineRewardBtn.GetComponent<TweenRotation>().enabled = true;
		}else
		{
			onlineRewardBtn.transform.localRotation = Quaternion.identity;
			onlineRewardBtn.GetComponent<TweenRotation>().enabled = false;
		}
	}
	
	/// <summary>
	/// Every scene button that loads asynchronously also shows the top bar's loading indicator;
	/// OnCasinoTable loads synchronously and shows none.
	/// </summary>
	public void OnEquipManager()
	{
		LevelController.GetInstance().loadLevelAsync("Equip");
		topBarLogic.showLoading();
	}
	
	public void OnWeaponManager()
	{
		LevelController.GetInstance().loadLevelAsync("weapon");
		topBarLogic.showLoading();
	}
	
	public void OnTools()
	{
		LevelController.GetInstance().loadLevelAsync("propsManager");
		topBarLogic.showLoading();
	}
	
	public void OnSlot()
	{   
		LevelController.GetInstance().loadLevelAsync("slot");
		topBarLogic.showLoading();
	}

	public void OnCasinoTable()
	{
		LevelController.GetInstance().loadLevel("CasinoTable");
	}

	public void OnShop()
	{
		LevelController.GetInstance().loadLevelAsync("shop");
		topBarLogic.showLoading();
	}
	
	public void generateDebugStory()
	{
		// Creates one debug button per static mission, with missionIndex equal to its array
		// position.
		StaticMissionContent.Mission[] missions = GameSetting.GetInstance().staticMissionContent.missions;
		int missionCounter = 0;
		foreach(StaticMissionContent.Mission m in missions)
		{
			int i = missionCounter;
			// i%2*2-1 is -1 for even and +1 for odd i, so there are two columns at x = ±100; row
			// i/2 gives y = -(row-3)*30, so i = 5 lands at (100, 30).
			Vector3 position = new Vector3((i%2*2-1)*100,-(i/2-3)*30,-1);
			
			GameObject missionObject = Instantiate(mapButton) as GameObject;
			missionObject.GetComponent<DebugMapButton>().missionIndex = i;
			missionObject.transform.parent = debugMapButtonPanel;
			missionObject.transform.localPosition = position;
			missionObject.transform.localScale = new Vector3(1,1,1);
			
			missionCounter++;
		}
		
		// UIGrid.Reposition then lays the children out again by the grid's own settings.
		debugMapButtonPanel.gameObject.GetComponent<UIGrid>().Reposition();
	}
	
	public void GenerateStory()
	{
		// Makes sure missionInfoList is not null before positions are read or appended.
		RefreshMissionPosition();
		
		bool[] missionScoreList = GameSetting.GetInstance().playerConfiguration.missionPrecess;
		
		// Counting starts at index 2 because 0 and 1 are the tutorial missions that Start launches
		// directly.
		int scoreCounter = 0;
		for(int i=2;i<missionScoreList.Length;i++){
			if(missionScoreList[i]){
				scoreCounter++;
			}
		}
		
		// The divisor is the full array length, tutorials included; with 50 entries, 10 done gives
		// 2 + (int)0.8 = 2 and 25 done gives 2 + 2 = 4, and 48 done gives at most 2 + 3 = 5.
		int randomNewNum = 2+ (int)(((float)scoreCounter/missionScoreList.Length)*4);
		// With nothing done only one mission is offered; with 4 or more done at least 3 are
		// offered, so the earlier case of 10 done out of 50 goes from 2 to 3.
		if(scoreCounter == 0)
		{
			randomNewNum = 1;
		}
		if(scoreCounter>=4 && randomNewNum <=3)
		{
			randomNewNum = 3;
		}
		Debug.Log("num:"+randomNewNum);
		
		// A slot holding -1 has not been filled yet.
		int[] missionIndex = new int[randomNewNum];
		for(int i=0;i<randomNewNum;i++)
		{
			missionIndex[i] =-1;
		}
		
		int counter = 0;
		// Slots fill with the first incomplete missions in index order, starting at 2.
		for(int i=2;i< missionScoreList.Length;i++)
		{
			if(!missionScoreList[i])
			{
				missionIndex[counter++] = i;
				if(counter >= randomNewNum)
				{
					break;
				}
			}
		}
		
		// Slots still at -1 (too few incomplete missions) take a mission from the saved position
		// list; each entry whose index is not already chosen overwrites the slot, so the last such
		// entry wins.
		for(int i=0;i<randomNewNum;i++)
		{
			if(missionIndex[i] < 0)
			{
				bool finded = false;
				foreach(PlayerConfiguration.MissionInfo missionInfo in GameSetting.GetInstance().playerConfiguration.missionInfoList)
				{
					bool inList = true;
					for(int count = 0; count < randomNewNum; count++)
					{
						if(missionIndex[count] ==  missionInfo.index && missionIndex[count] > 0)
						{
							inList = false;
						}
					}
					if(inList)
					{
						missionIndex[i] = missionInfo.index;
						finded = true;
					}
				}
				
				if(!finded)
				{
					bool isinlist = false;
					do
					{
						// If none is found, the integer Range picks 100 to 144 and tries again
						// until the value matches no other slot.
						missionIndex[i] = UnityEngine.Random.Range(100,145);
						isinlist = false;
						for(int count = 0; count < randomNewNum; count++)
						{
							if(count != i && missionIndex[count] ==  missionIndex[i])
							{
								isinlist = true;
							}
						}
					}
					while(isinlist);
				}
			}
		}	
		
		for(int i=0;i<randomNewNum;i++)
		{
			Vector2 position = GetMissionPosition(missionIndex[i]);
			// An x of 0 means GetMissionPosition found no saved spot, so a new random spot is
			// picked and stored.
			if(position.x == 0)
			{
				int counter2 = 0;
				while(true)
				{
					counter2++;
					// For a fixed width of 960 this gives 450, so x ranges from -400 to 380 and y
					// from -120 to 100.
					float fixed_width = root.GetFixedWidth()/2-30;
					position = new Vector2(UnityEngine.Random.Range(-fixed_width+50,fixed_width-50-20)
						                       ,UnityEngine.Random.Range(-120,100));
					bool success = true;
					//check Other
					for(int j=0;j<randomNewNum;j++)
					{
						if(i!=j){
							// Only missions that already have a saved spot are checked, which
							// includes those placed earlier in this loop because
							// AddMissionPosition appends right away.
							if(GetMissionPosition(missionIndex[j]).x != 0)
							{
								float distance = Vector2.Distance(position, GetMissionPosition(missionIndex[j]));
								if(distance <= 100)
								{
									success = false;
									break;
								}
							}
						}
					}
					//TopBar
					float offset = Vector2.Distance(position, spinnerBtn.transform.localPosition);
					if(offset <= 100)
					{
						success = false;
					}
					offset = Vector2.Distance(position, bankBtn.transform.localPosition);
					if(offset <= 100)
					{
						success = false;
					}
					offset = Vector2.Distance(position, tvBtn.transform.localPosition);
					if(offset <= 100)
					{
						success = false;
					}
					offset = Vector2.Distance(position, goldenBarBtn.transform.localPosition);
					if(offset <= 100)
					{
						success = false;
					}
					offset = Vector2.Distance(position, endlessSniperMissionGameObject.transform.localPosition);
					if(offset <= 100)
					{
						success = false;
					}				
					offset = Vector2.Distance(position, chrisObject.transform.localPosition);
					if(offset <= 100)
					{
						success = false;
					}
					
					// After more than 30 attempts (the 31st try) the last spot is taken even if it
					// overlaps, so the loop always ends.
					if(success || counter2 > 30)
					{
						AddMissionPosition(missionIndex[i], position);
						break;
					}
				}
			}
			
			Debug.Log("missionIndex[i]:"+missionIndex[i]);
			// The prefab is chosen from the mission's type string; each of the four types has its
			// own map button.
			StaticMissionContent.Mission currentMission = GameSetting.GetInstance().staticMissionContent.missions[missionIndex[i]];
			GameObject missionObject = null;
			if(currentMission.type == "boss")
			{
				missionObject = Instantiate(bossMapButton) as GameObject;
			}
			if(currentMission.type == "killAll")
			{
				missionObject = Instantiate(killAllMapButton) as GameObject;
			}
			if(currentMission.type == "protect")
			{
				missionObject = Instantiate(protectMapButton) as GameObject;
			}
			if(currentMission.type == "timeLimit")
			{
				missionObject = Instantiate(timeLimitMapButton) as GameObject;
			}
			
			missionObject.transform.parent = mapButtonPanel;
			missionObject.transform.localScale = new Vector3(1,1,1);
			missionObject.transform.localRotation = Quaternion.identity;
			missionObject.transform.localPosition =new Vector3(position.x,position.y,-1);
			missionObject.GetComponent<MapButton>().missionIndex = missionIndex[i];
			
			// Only killAll buttons are tinted: difficulty 5 red, 3 or 4 orange (255, 186, 0),
			// anything else white.
			if(missionObject.GetComponent<MapButton>().colorChangerSprie!=null && currentMission.type == "killAll")
			{
				if(currentMission.difficulty == 5)
				{
					missionObject.GetComponent<MapButton>().colorChangerSprie.color = new Color(1,0,0,1);
				}
				else if(currentMission.difficulty>=3)
				{
					missionObject.GetComponent<MapButton>().colorChangerSprie.color = new Color(1,186.0f/255.0f,0,1);
				}else{
					missionObject.GetComponent<MapButton>().colorChangerSprie.color = new Color(1,1,1,1);
				}
			}
		}
		
		//buttons		
		spinnerBtn.SetActive(true);
		
		// Saving keeps the positions added in this pass, so the buttons reappear in the same
		// places next time.
		GameSetting.GetInstance().save();
	}

	/// <summary>
	/// Linear search by mission index; it returns Vector2.zero when there is no entry, so callers
	/// read an entry stored with x of 0 as missing too.
	/// </summary>
	private Vector2 GetMissionPosition(int index)
	{
		if(GameSetting.GetInstance().playerConfiguration.missionInfoList == null)
		{
			// A null list becomes an empty array so the foreach and AddMissionPosition can run.
			GameSetting.GetInstance().playerConfiguration.missionInfoList = new PlayerConfiguration.MissionInfo[0];
		}
		
		foreach(PlayerConfiguration.MissionInfo missionInfo in  GameSetting.GetInstance().playerConfiguration.missionInfoList)
		{
			if(missionInfo.index == index)
			{
				return new Vector2(missionInfo.x,missionInfo.y);
			}
		}
		return Vector2.zero;
	}
	
	/// <summary>
	/// The array is copied into a list, the entry is appended and a new array is stored back;
	/// duplicates are not checked, so callers add only when no position was found.
	/// </summary>
	private void AddMissionPosition(int index,Vector2 position)
	{
		Debug.Log("AddMissionPosition :" + index);
		List<PlayerConfiguration.MissionInfo> missionList = 
			new List<PlayerConfiguration.MissionInfo>(GameSetting.GetInstance().playerConfiguration.missionInfoList);
		
		 PlayerConfiguration.MissionInfo newMissionInfo = new PlayerConfiguration.MissionInfo();
		newMissionInfo.index = index;
		newMissionInfo.x = position.x;
		newMissionInfo.y = position.y;
		
		missionList.Add(newMissionInfo);
    	GameSetting.GetInstance().playerConfiguration.missionInfoList = missionList.ToArray();
	}
	
	private void RefreshMissionPosition()
	{
		if(GameSetting.GetInstance().playerConfiguration.missionInfoList == null)
		{
			GameSetting.GetInstance().playerConfiguration.missionInfoList = new PlayerConfiguration.MissionInfo[0];
		}
	}
	
	/// <summary>
	/// nextMission is set before the load so the mission scene can read which mission was picked.
	/// </summary>
	public void OnStartStory(int index) {
		StaticMissionContent.Mission currentMission = GameSetting.GetInstance().staticMissionContent.missions[index];
		LevelController.nextMission = currentMission;
		
		Debug.Log("OnStartStory:" + index + " " + currentMission.scen);
		LevelController.GetInstance().loadLevelWithLoadingScen(currentMission.scen);
		
		int missionIndex = 0;
		// The loop finds currentMission again by reference; since it came from missions[index],
		// the result is index, or 0 if nothing matched.
		for(int i=0;i < GameSetting.GetInstance().staticMissionContent.missions.Length;i++)
		{
			if(GameSetting.GetInstance().staticMissionContent.missions[i] == currentMission)
			{
				missionIndex = i;
			}
		}
		DCLevels.begin(missionIndex,currentMission.missionName);
	}
	
	/// <summary>
	/// The mission has to be assigned before UpdateUI, which fills the panel from it.
	/// </summary>
	public void OnShowMissionInfo(int index)
	{
		StaticMissionContent.Mission currentMission = GameSetting.GetInstance().staticMissionContent.missions[index];
		
		GameObject missionInfo = Instantiate(missionInfoObject) as GameObject;
		missionInfo.name = missionInfoObject.name + "_C"; 
		
		missionInfo.transform.parent = missionInfoParent;
		missionInfo.transform.localScale = new Vector3(1,1,1);
		missionInfo.transform.localPosition = new Vector3(0,0,0);
		missionInfo.GetComponent<MissionInfoController>().mission = currentMission;
		missionInfo.GetComponent<MissionInfoController>().UpdateUI();
	}
	
	public void OnShowTutorials0MissionInfo()
	{
		OnShowMissionInfo(0);
	}
	
	public void OnShowTutorials1MissionInfo()
	{
		OnShowMissionInfo(1);
	}
	
	public void OnStartTutorials0Story() 
	{
		OnStartStory(0);
	}
	
	public void OnStartTutorials1Story()
	{
		OnStartStory(1);
	}
	
	public void OnTest()
	{
		LevelController.GetInstance().loadLevelWithLoadingScen("street");
	}
	
	public void OnDebug()
	{
		debugMission = !debugMission;
		if(debugMission)
		{
			debugMissionGameObject.SetActive(true);
		}else{
			debugMissionGameObject.SetActive(false);
		}
	}
	
	public void OnSpinner()
	{
		LevelController.GetInstance().loadLevelAsync("Spinner");
		topBarLogic.showLoading();
	}
	
	public void OnProfile()
	{
		LevelController.GetInstance().loadLevelAsync("profile");
		topBarLogic.showLoading();
	}
	
	/// <summary>
	/// transmitObject tells the shop scene to open its bank page, and bankSource records that the
	/// request came from the bottom panel.
	/// </summary>
	public void OnPushToBank()
	{
		GameSetting.GetInstance().bankSource = GameSetting.BANK_SOURCE.BOTTOMPANEL;
		LevelController.GetInstance().transmitObject = "bank";
		LevelController.GetInstance().loadLevel("shop");
		topBarLogic.showLoading();
	}
	
	/// <summary>
	/// Unlike OnPushToBank, bankSource is left as it was.
	/// </summary>
	public void OnPushToBankLuckOfMoney()
	{
		LevelController.GetInstance().transmitObject = "bank";
		LevelController.GetInstance().loadLevel("shop");
		topBarLogic.showLoading();
	}

	public void OnPushToBankLuckOfMoneyCash()
	{
		// Passes bank_cash instead of bank, so the shop gets a different page request.
		LevelController.GetInstance().transmitObject = "bank_cash";
		LevelController.GetInstance().loadLevel("shop");
		topBarLogic.showLoading();
	}
	
	/// <summary>
	/// Same as OnPushToBank but records the map as the bank source.
	/// </summary>
	public void OnPushToBankMap()
	{
		GameSetting.GetInstance().bankSource = GameSetting.BANK_SOURCE.MAP;
		LevelController.GetInstance().transmitObject = "bank";
		LevelController.GetInstance().loadLevel("shop");
		topBarLogic.showLoading();
	}
	
	public void OnPushToChris()
	{
		LevelController.GetInstance ().loadLevel("ChrisWeapon");
		topBarLogic.showLoading();
	}

	/// <summary>
	/// Settings are reset and then refreshed before going back to the previous level.
	/// </summary>
	public void OnDebugReset()
	{
		GameSetting.GetInstance().reset();
		GameSetting.GetInstance().refreshGameSetting();
		
		LevelController.GetInstance().backLastLevel();
	}

	private void ClickPlay()
	{
		// The analytics event is sent only when no level is loading.
		if (!Application.isLoadingLevel)
		{
			ThirdPartUtil.GoogleAnalyticsEvent("UI", "Click UI", "Play", 0);
		}
	}
	
	private void ClickRate()
	{
		// If the gift dialog opened during this press, the click does not also open the store
		// page.
		if(isOpenSuccess)
		{
			return;
		}
		
		Application.OpenURL("market://details?id=com.lantevan.hellzombie");		
	}
	
	private void ClickMore()
	{
		
	}
	
	/// <summary>
	/// Called from Update once the hold reaches OpenTrigger; setting isOpenSuccess makes the
	/// following ClickRate return early.
	/// </summary>
	public void OpenGiftDialog()
	{
		ThirdPartUtil.ShowGiftDialog();
		isOpenSuccess = true;
	}
	
	/// <summary>
	/// A press restarts the hold timer from zero and clears the earlier gift result.
	/// </summary>
	private void OnPressRateBtn()
	{
		startOpenTimer = true;
		
		giftOpenTimer = 0;
		isOpenSuccess = false;
	}
	
	private void OnReleaseRateBtn()
	{
		startOpenTimer = false;
		
		giftOpenTimer = 0;
	}

	public void OnSpecialOff()
	{
		// Clearing the flag first keeps Start from opening this popup again on later visits.
		GameSetting.GetInstance().needPopupSpecialOff = false;
		
		GameObject go = Instantiate(specialOffObject) as GameObject;
		go.transform.parent = specialOffParent;
		// Popups under specialOffParent all sit at z = -140 with unit scale.
		go.transform.localPosition = new Vector3(0,0,-140);
		go.transform.localScale = new Vector3(1,1,1);
        var script = go.GetComponent<SpecialOffPopupController>();
		script.gameEntry = this;
		script.updateData();
		go.SetActive(true);
    }

	/// <summary>
	/// After a purchase, the map buttons and the top bar's currency display are refreshed.
	/// </summary>
	public void OnPaySuccess()
	{
		updateData();
		topBarLogic.updateUserInfo();
	}
	
	public void updateTopBar()
	{
		topBarLogic.updateUserInfo();
	}
	
	public void OnDailyTasks()
	{
		GameObject go = Instantiate(dailyTaskObject) as GameObject;
		go.transform.parent = specialOffParent;
		go.transform.localPosition = new Vector3(0,0,-140);
		go.transform.localScale = new Vector3(1,1,1);
		go.GetComponent<DailyTaskViewController>().gameEntry = this;
		go.GetComponent<DailyTaskViewController>().updateData();
		go.SetActive(true);
	}
	
	public void OnOnlineRewards()
	{
		GameObject go = Instantiate(onlineRewardObject) as GameObject;
		go.transform.parent = specialOffParent;
		go.transform.localPosition = new Vector3(0,0,-140);
		go.transform.localScale = new Vector3(1,1,1);
		go.GetComponent<OnlineRewardsViewController>().topBarLogic = topBarLogic;
		go.GetComponent<OnlineRewardsViewController>().gameEntry = this;
        go.GetComponent<OnlineRewardsViewController>().updateData();
		go.SetActive(true);
	}
	
	/// <summary>
	/// Unlike Start, this also hides buttons when their conditions no longer hold, and the whole
	/// block is skipped while tutorialsState is 48 or below.
	/// </summary>
	public void updateData()
	{
		if(GameSetting.GetInstance().isChris){
			chrisObject.SetActive(true);
		}else{
			chrisObject.SetActive(false);
		}
		if(GameSetting.GetInstance().playerConfiguration.tutorialsState>48)
		{
			if(GameSetting.GetInstance().playerConfiguration.completeMissionsCount>=10)
			{
				specialOffBtn.SetActive(true);
			}else{
				specialOffBtn.SetActive(false);
			}
			
			if(!GameSetting.GetInstance().dailyTaskController.isAllCollect())
			{
				dailyTaskBtn.SetActive(true);
			}
			else
			{
				dailyTaskBtn.SetActive(false);
			}
			
			onlineRewardBtn.SetActive(true);
			
			if(GameSetting.GetInstance().dailyTaskController.hasCompletedMissionButNotGetReward())
			{
				dailyTaskBtn.GetComponent<TweenScale>().enabled = true;
			}else{
				dailyTaskBtn.GetComponent<TweenScale>().enabled = false;
				// The scale is reset when the pulse stops, so the button does not freeze at a
				// mid-pulse size.
				dailyTaskBtn.transform.localScale = new Vector3(1,1,1);
			}
			
			
			if(CountdownTimer.IsEnd())
			{
				onlineRewardBtn.GetComponent<TweenRotation>().enabled = true;
			}else
			{
				onlineRewardBtn.transform.localRotation = Quaternion.identity;
				onlineRewardBtn.GetComponent<TweenRotation>().enabled = false;
			}
			
			topBarLogic.updateUserInfo();
		}
	}
	
	/// <summary>
	/// pushNotificationObject is set to this GameObject and resource to r, and both are set before
	/// updateData.
	/// </summary>
	public void ShowLuckOfMoney(Resource r)
	{
		GameObject go = Instantiate(luckOfMoneyGameObject) as GameObject;
		go.transform.parent = specialOffParent;
		go.transform.localPosition = new Vector3(0,0,-140);
		go.transform.localScale = new Vector3(1,1,1);
		go.GetComponent<LuckOfMoneyController>().pushNotificationObject = this.gameObject;
		go.GetComponent<LuckOfMoneyController>().resource = r;
		go.GetComponent<LuckOfMoneyController>().updateData();
	}
	
	public void checkFailRecommend()
	{
		if(GameSetting.GetInstance().failTimes >= 2)
		{
			GameObject go = Instantiate(failRecommendObject) as GameObject;
			go.transform.parent = specialOffParent;
			go.transform.localPosition = new Vector3(0,0,-140);
			go.transform.localScale = new Vector3(1,1,1);
			
			// A random recommended item is picked; if the player already has it in the pack and it
			// is not an isItem entry, it is picked again from the first four.
			go.GetComponent<FailRecommendViewController>().fItem = GameSetting.GetInstance().weaponConfiguration.failRecommendItems[UnityEngine.Random.Range(0,GameSetting.GetInstance().weaponConfiguration.failRecommendItems.Length)];
			if(GameSetting.GetInstance ().getPackItemNum(go.GetComponent<FailRecommendViewController>().fItem.item.id) > 0 && !go.GetComponent<FailRecommendViewController>().fItem.isItem)
			{
				go.GetComponent<FailRecommendViewController>().fItem = GameSetting.GetInstance().weaponConfiguration.failRecommendItems[UnityEngine.Random.Range(0,4)];
			}
			go.GetComponent<FailRecommendViewController>().updateGameObject = this.gameObject;
			go.GetComponent<FailRecommendViewController>().updateData();
			go.SetActive(true);
			
			// Resetting the counter means the popup appears once per two recorded failures.
			GameSetting.GetInstance().failTimes = 0;
		}
	}
	
	public void tryEquipAutomatic(WeaponConfiguration.ShopItem item)
	{
		GameSetting.GetInstance().tryEquipCharacter(item);
	}
	
	public void OnFreeGold()
	{
		topBarLogic.OnFreeGold();
	}
	
	public void OnEndlessSniper()
	{
		Debug.Log("OnEndlessSniper");
		
		// The same prefab's local position also serves in GenerateStory as a spot mission buttons
		// must avoid.
		GameObject go = Instantiate(endlessSniperMissionGameObject) as GameObject;
		go.transform.parent = missionInfoParent;
		go.transform.localPosition = new Vector3(0,0,-140);
		go.transform.localScale = new Vector3(1,1,1);
		go.GetComponent<EndlessSniperMissionViewController>().gameEntry = this;
		go.GetComponent<EndlessSniperMissionViewController>().updateData();
	}
	
	public void OnShowCNWeaponRecommend()
	{
		GameObject go = Instantiate(cnWeaponRecommendPopupGameObject) as GameObject;
		go.SetActive(true);
		go.transform.parent = missionInfoParent;
		// Each popup under missionInfoParent has its own z depth: -180, -220, -260, -300 and -550
		// for the five kinds.
		go.transform.localPosition = new Vector3(0,0,-180);
		go.transform.localScale = new Vector3(1,1,1);
	}
	
	public void OnShowBigPack()
	{
		GameObject go = Instantiate(bigPackPopupGameObject) as GameObject;
		go.SetActive(true);
		go.transform.parent = missionInfoParent;
		go.transform.localPosition = new Vector3(0,0,-220);
		go.transform.localScale = new Vector3(1,1,1);
	}
	
	public void OnShowOneMao()
	{
		GameObject go = Instantiate(oneMaoPopupGameObject) as GameObject;
		go.SetActive(true);
		go.transform.parent = missionInfoParent;
		go.transform.localPosition = new Vector3(0,0,-260);
		go.transform.localScale = new Vector3(1,1,1);
	}
	
	public void OnShowPack16()
	{
		GameObject go = Instantiate(pack16Object) as GameObject;
		go.SetActive(true);
		go.transform.parent = missionInfoParent;
		go.transform.localPosition = new Vector3(0,0,-300);
		go.transform.localScale = new Vector3(1,1,1);
		
		// The pack popup receives the current tile index, which is checked to be non-negative
		// before Start calls this method.
		go.GetComponent<Pack06ViewController>().setPackIndex(GameSetting.GetInstance().pack16TileIndex);
	}
	
	public void OnShowNewActivity()
	{
		GameObject go = Instantiate(newActivityObject) as GameObject;
		go.SetActive(true);
		go.transform.parent = missionInfoParent;
		go.transform.localPosition = new Vector3(0,0,-550);
		go.transform.localScale = new Vector3(1,1,1);
	}
	
	public void updatePack16()
	{
		// The tile index is refreshed first; -1 or an unfinished tutorial hides the button.
		GameSetting.GetInstance().updatePack16TileIndex();
		
		if(GameSetting.GetInstance().pack16TileIndex == -1 || !GameSetting.GetInstance().isTutorialsOver)
		{
			pack16Btn.SetActive(false);
		}
	}

    public void updateNewActivity()
    {
        // A showNewActivity of zero or less, or an unfinished tutorial, hides the activity button.
        if (GameSetting.GetInstance().showNewActivity <= 0 || !GameSetting.GetInstance().isTutorialsOver)
        {
            newActivityBtn.SetActive(false);
        }
    }
}
