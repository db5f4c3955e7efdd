using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays from its own save folder and fresh settings, through the start's scene builder.
/// </summary>
static class Play
{
	public static StringWriter log;

	/// <summary>A new session on a new save folder holding the player; session settings may be set before Open.</summary>
	public static GameSetting Session(PlayerConfiguration player, params double[] rolls)
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "map-tests", Guid.NewGuid().ToString());
		typeof(GameSetting).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		typeof(LevelController).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		UnityEngine.Random.generator = new Rolls(rolls);
		GameSetting.GetInstance().playerConfiguration = player;
		GameSetting.GetInstance().save();
		log = new StringWriter();
		Console.SetOut(log);
		return GameSetting.GetInstance();
	}

	public static GameEntry Map(PlayerConfiguration player, params double[] rolls)
	{
		Session(player, rolls);
		return Open();
	}

	public static GameEntry Open()
	{
		Host.Open("map");
		return UnityEngine.Object.FindObjectOfType<GameEntry>();
	}

	public static PlayerConfiguration Player(int tutorialsState)
	{
		PlayerConfiguration player = new PlayerConfiguration();
		player.tutorialsState = tutorialsState;
		return player;
	}

	public static PlayerConfiguration Saved()
	{
		GameSetting.GetInstance().refreshGameSetting();
		return GameSetting.GetInstance().playerConfiguration;
	}

	public static bool Exists(string name)
	{
		return GameObject.Find(name) != null;
	}

	/// <summary>Random numbers in the order given, then a seeded sequence.</summary>
	class Rolls : System.Random
	{
		Queue<double> rolls;
		System.Random rest = new System.Random(7);

		public Rolls(double[] rolls)
		{
			this.rolls = new Queue<double>(rolls);
		}

		public override double NextDouble()
		{
			return rolls.Count > 0 ? rolls.Dequeue() : rest.NextDouble();
		}

		public override int Next(int min, int max)
		{
			return min + (int)(NextDouble() * (max - min));
		}
	}
}
