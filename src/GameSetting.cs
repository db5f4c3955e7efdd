/*
 * Shared access point for the player's saved state and for the mission and weapon tables read from
 * resources. GetInstance creates the single instance on first use and loads it through
 * refreshGameSetting, which reads player.xml under Application.persistentDataPath when the file
 * exists and otherwise keeps a fresh PlayerConfiguration. That path is read at load time, so it
 * has to be set before the first GetInstance call, as Host.Main does. save writes the whole
 * PlayerConfiguration back as XML; tryEquipCharacter and addResource call it, while weaponWithName
 * changes the weapon list without saving.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;

public class GameSetting {

	public enum BANK_SOURCE { BOTTOMPANEL, MAP }

	static GameSetting instance;

	public PlayerConfiguration playerConfiguration;

	public StaticMissionContent staticMissionContent;

	public WeaponConfiguration weaponConfiguration;

	public DailyTaskController dailyTaskController = new DailyTaskController();

	// The SIM's carrier, handed in by the host.
	public string IMSI = "";

	public bool isChris = false;

	public bool notShowAdThisSession = false;

	public bool needPopupSpecialOff = false;

	public bool hasShowCnWeaponRecommend = false;

	public bool hasShowOneMaoRecommend = false;

	// A build flag: purchases are skipped in install-freedom builds.
	public bool isInstallFreedom = false;

	public int failTimes = 0;

	public int pack16TileIndex = -1;

	public int showNewActivity = 0;

	public BANK_SOURCE bankSource;

	public static GameSetting GetInstance()
	{
		if(instance == null)
		{
			instance = new GameSetting();
			instance.refreshGameSetting();
		}
		return instance;
	}

	public bool isTutorialsOver
	{
		// True from tutorial state 49 upward; a state of 48 still counts as not over.
		get { return playerConfiguration.tutorialsState > 48; }
	}

	string playerFile()
	{
		return Path.Combine(Application.persistentDataPath, "player.xml");
	}

	public void refreshGameSetting()
	{
		playerConfiguration = new PlayerConfiguration();
		// Without a file the defaults stay; with one, the deserialized object replaces them, and
		// fields absent from the XML keep their initializer values.
		if(File.Exists(playerFile()))
		{
			using(FileStream stream = File.OpenRead(playerFile()))
			{
				playerConfiguration = (PlayerConfiguration)new XmlSerializer(typeof(PlayerConfiguration)).Deserialize(stream);
			}
		}
		// Both tables are reloaded from resources on each refresh, while the saved file only
		// affects playerConfiguration.
		staticMissionContent = new StaticMissionContent();
		weaponConfiguration = new WeaponConfiguration();
	}

	public void save()
	{
		// The directory is created first because File.Create fails when it is missing.
		Directory.CreateDirectory(Application.persistentDataPath);
		using(FileStream stream = File.Create(playerFile()))
		{
			new XmlSerializer(typeof(PlayerConfiguration)).Serialize(stream, playerConfiguration);
		}
	}

	public void reset()
	{
		// Only the file is deleted; the state in memory stays until refreshGameSetting is called.
		File.Delete(playerFile());
	}

	// The Christmas season is December.
	public void checkTime()
	{
		isChris = DateTime.Now.Month == 12;
	}

	public UserWeapon weaponWithName(string name)
	{
		foreach(UserWeapon weapon in playerConfiguration.weapons)
		{
			if(weapon.name == name)
			{
				return weapon;
			}
		}
		// A missing weapon is appended unowned to the end of the array, and the array is not saved
		// here.
		UserWeapon newWeapon = new UserWeapon();
		newWeapon.name = name;
		Array.Resize(ref playerConfiguration.weapons, playerConfiguration.weapons.Length + 1);
		playerConfiguration.weapons[playerConfiguration.weapons.Length - 1] = newWeapon;
		return newWeapon;
	}

	public bool hasNewWeapon()
	{
		foreach(UserWeapon weapon in playerConfiguration.weapons)
		{
			if(weapon.hasWeapon() && weapon.isNew)
			{
				return true;
			}
		}
		return false;
	}

	public int getPackItemNum(string id)
	{
		int num = 0;
		// Counts repeats: with packItems {"a", "b", "a"}, getPackItemNum("a") returns 2.
		foreach(string item in playerConfiguration.packItems)
		{
			if(item == id)
			{
				num++;
			}
		}
		return num;
	}

	public void tryEquipCharacter(WeaponConfiguration.ShopItem item)
	{
		// The item is equipped only when at least one is held; otherwise nothing changes and
		// nothing is saved.
		if(getPackItemNum(item.id) > 0)
		{
			playerConfiguration.equipItem = item.id;
			save();
		}
	}

	public void addResource(Resource resource)
	{
		// Both amounts are simply added, so negative values lower the totals.
		playerConfiguration.cash += resource.cash;
		playerConfiguration.gold += resource.gold;
		save();
	}

	// Pack 0 sells bolt_2 and pack 1 sells M249_2; -1 when the player has both.
	public void updatePack16TileIndex()
	{
		// Each lookup may append an unowned entry for bolt_2 or M249_2 when the player has none.
		if(!weaponWithName("bolt_2").hasWeapon())
		{
			pack16TileIndex = 0;
		}
		else if(!weaponWithName("M249_2").hasWeapon())
		{
			pack16TileIndex = 1;
		}
		else
		{
			pack16TileIndex = -1;
		}
	}
}
