using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The engine's part: builds the loaded level's scene, runs its frames and delivers the player's
/// clicks, keys and time, read as commands.
/// </summary>
public static class Host
{
	const float FrameTime = 0.1f;
	const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	static HashSet<Component> started = new HashSet<Component>();

	static void Main(string[] args)
	{
		Application.persistentDataPath = args.Length > 0 ? args[0] : "save";
		GameSetting.GetInstance().IMSI = args.Length > 1 ? args[1] : "";
		Open("map");
		string line;
		while((line = Console.ReadLine()) != null)
		{
			try
			{
				Command(line);
			}
			catch(Exception e)
			{
				Console.WriteLine((e.InnerException ?? e).Message);
			}
		}
	}

	/// <summary>Loads the level as the engine's first scene and runs its first frame.</summary>
	public static void Open(string level)
	{
		Application.LoadLevel(level);
		Frame();
	}

	/// <summary>Start once for each active component not started yet, then Update.</summary>
	public static void Frame()
	{
		if(Application.isLoadingLevel)
		{
			Build(Application.loadedLevelName);
		}
		Time.deltaTime = FrameTime;
		foreach(MonoBehaviour b in Object.FindObjectsOfType(typeof(MonoBehaviour)))
		{
			if(b.enabled && b.gameObject.activeInHierarchy && !started.Contains(b))
			{
				started.Add(b);
				Call(b, "Start");
			}
		}
		foreach(MonoBehaviour b in Object.FindObjectsOfType(typeof(MonoBehaviour)))
		{
			if(b.enabled && b.gameObject.activeInHierarchy && started.Contains(b))
			{
				Call(b, "Update");
			}
		}
		Input.keyUp = KeyCode.None;
	}

	static void Build(string level)
	{
		foreach(GameObject go in Object.FindObjectsOfType(typeof(GameObject)))
		{
			Object.Destroy(go);
		}
		started.Clear();
		Application.isLoadingLevel = false;
		if(level == "map")
		{
			Scenes.BuildMap();
		}
		else if(level == "profile")
		{
			Scenes.BuildProfile();
		}
		else
		{
			Debug.Log("No scene for level " + level);
		}
	}

	static void Call(Component c, string method)
	{
		MethodInfo m = c.GetType().GetMethod(method, Any, null, Type.EmptyTypes, null);
		if(m != null)
		{
			m.Invoke(c, null);
		}
	}

	/// <summary>
	/// OBJECT METHOD [ARG], key KEY, wait SECONDS or show OBJECT; a frame runs after each, and the
	/// new scene is built when the level changed.
	/// </summary>
	public static void Command(string line)
	{
		string[] words = line.Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0)
		{
			return;
		}
		if(words[0] == "key")
		{
			Input.keyUp = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
		}
		else if(words[0] == "wait")
		{
			for(int i = 1; i < Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime); i++)
			{
				Frame();
			}
		}
		else if(words[0] == "show")
		{
			Show(Find(words[1]));
		}
		else if(words[0] == "GameSetting" || words[0] == "LevelController")
		{
			Reach(words[0] == "GameSetting" ? (object)GameSetting.GetInstance() : LevelController.GetInstance(), words[1], words.Length > 2 ? words[2] : null);
		}
		else
		{
			Send(Find(words[0]), words[1], words.Length > 2 ? words[2] : null);
		}
		Frame();
		if(Application.isLoadingLevel)
		{
			Frame();
		}
	}

	/// <summary>NAME, or NAME:N for the Nth object of that name in the scene.</summary>
	public static GameObject Find(string name)
	{
		int n = 1;
		int colon = name.LastIndexOf(':');
		if(colon > 0)
		{
			n = int.Parse(name.Substring(colon + 1));
			name = name.Substring(0, colon);
		}
		foreach(GameObject go in Object.FindObjectsOfType(typeof(GameObject)))
		{
			if(go.name == name && --n == 0)
			{
				return go;
			}
		}
		throw new ArgumentException("No object " + name);
	}

	/// <summary>
	/// Sends the method with the argument read by its parameter's type; where no component has
	/// that method, sets the field of that name, as the engine's inspector does.
	/// </summary>
	static void Send(GameObject go, string member, string arg)
	{
		foreach(MonoBehaviour b in go.GetComponents<MonoBehaviour>())
		{
			MethodInfo m = b.GetType().GetMethod(member, Any);
			if(m != null)
			{
				ParameterInfo[] parameters = m.GetParameters();
				go.SendMessage(member, parameters.Length == 0 ? null : Parse(arg, parameters[0].ParameterType));
				return;
			}
		}
		foreach(MonoBehaviour b in go.GetComponents<MonoBehaviour>())
		{
			if(SetField(b, member, arg))
			{
				return;
			}
		}
		throw new ArgumentException("No " + member + " on " + go.name);
	}

	/// <summary>
	/// Calls the method of, or sets the field of, one of the game's singletons, as its other
	/// scenes do before they go back to the map.
	/// </summary>
	static void Reach(object target, string member, string arg)
	{
		MethodInfo m = target.GetType().GetMethod(member, Any);
		if(m != null)
		{
			ParameterInfo[] parameters = m.GetParameters();
			m.Invoke(target, parameters.Length == 0 ? null : new object[] { Parse(arg, parameters[0].ParameterType) });
		}
		else if(!SetField(target, member, arg))
		{
			throw new ArgumentException("No " + member + " on " + target.GetType().Name);
		}
	}

	static bool SetField(object target, string member, string arg)
	{
		FieldInfo f = target.GetType().GetField(member, Any);
		if(f != null)
		{
			f.SetValue(target, Parse(arg, f.FieldType));
		}
		return f != null;
	}

	static object Parse(string arg, Type type)
	{
		if(type == typeof(Resource))
		{
			string[] values = arg.Split(',');
			return new Resource(int.Parse(values[0]), int.Parse(values[1]));
		}
		if(type == typeof(WeaponConfiguration.ShopItem))
		{
			WeaponConfiguration.ShopItem item = new WeaponConfiguration.ShopItem();
			item.id = arg;
			return item;
		}
		if(type == typeof(Vector2))
		{
			string[] values = arg.Split(',');
			return new Vector2(float.Parse(values[0], CultureInfo.InvariantCulture), float.Parse(values[1], CultureInfo.InvariantCulture));
		}
		// What a scene hands on to the next (LevelController's transmitObject): the player's
		// weapon of that name, as the shop hands it on.
		if(type == typeof(object))
		{
			return GameSetting.GetInstance().weaponWithName(arg);
		}
		return Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
	}

	/// <summary>Prints the object: active or not, position, scale, its components' plain fields and its children.</summary>
	static void Show(GameObject go)
	{
		Console.WriteLine(go.name + (go.activeInHierarchy ? " active" : " inactive") + " position " + go.transform.localPosition + " scale " + go.transform.localScale);
		foreach(MonoBehaviour b in go.GetComponents<MonoBehaviour>())
		{
			string line = "  " + b.GetType().Name + (b.enabled ? "" : " (disabled)");
			foreach(FieldInfo f in b.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				if(f.FieldType.IsValueType || f.FieldType == typeof(string))
				{
					line += " " + f.Name + "=" + f.GetValue(b);
				}
			}
			Console.WriteLine(line);
		}
		Renderer renderer = go.GetComponent<Renderer>();
		if(renderer != null)
		{
			Console.WriteLine("  material _Num=" + renderer.material.GetFloat("_Num"));
		}
		// Children of one name in a row are counted on one line.
		for(int i = 0, count = 1; i < go.transform.childCount; i++, count++)
		{
			GameObject child = go.transform.GetChild(i).gameObject;
			if(i + 1 == go.transform.childCount || go.transform.GetChild(i + 1).gameObject.name != child.name)
			{
				Console.WriteLine("  child " + child.name + (child.activeSelf ? "" : " (inactive)") + (count > 1 ? " x" + count : ""));
				count = 0;
			}
		}
	}
}
