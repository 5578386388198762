using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the player's scenes on a fresh engine: scenes registered, Random seeded, no profile, no purchase.
public abstract class Play : IDisposable
{
	protected readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;

	/// <summary>
	/// Tests share the static engine, PlayerPrefs and Console, which is why parallel runs are
	/// disabled for the assembly.
	/// </summary>
	protected Play()
	{
		Engine.Reset(7);
		Host.RegisterScenes();
		// rullrec's statics outlive a test, so they are reset at both ends.
		rullrec.inapp_success = false;
		rullrec.temp_value = "0";
		// Script output goes to log, which NoScriptThrew shows when any script threw.
		Console.SetOut(log);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		rullrec.inapp_success = false;
	}

	// Today as the lobby stores the daily reward and roulette: days since the calendar's start.
	protected static int Today { get { return (int)(DateTime.Now.Ticks / TimeSpan.TicksPerDay); } }

	// A profile that has had today's daily reward and roulette, with no level-up near.
	protected static void Profile(float coins, int level = 1, float experienceToLevel = 1000000)
	{
		PlayerPrefs.SetInt("DallyTime", Today);
		PlayerPrefs.SetInt("TripleChance", Today);
		PlayerPrefs.SetInt("FunCheck", 1);
		PlayerPrefs.SetFloat("Coins", coins);
		PlayerPrefs.SetInt("Level", level);
		// The default of 1000000 keeps a level-up out of reach.
		PlayerPrefs.SetFloat("ExperienceToLevel", experienceToLevel);
	}

	// The Lobby as the player starts it, then the scene of that name as the lobby's icons load it.
	protected static void Enter(string scene)
	{
		Engine.Load("Lobby");
		// 0.3 s lets the lobby create UserData(Clone), which User reads.
		Engine.Run(0.3f);
		if (scene == "Lobby") return;
		Engine.Load(scene);
		Engine.Run(0.5f);
	}

	protected static UserData User { get { return GameObject.Find("UserData(Clone)").GetComponent<UserData>(); } }
	protected static string Text(string name) { return GameObject.Find(name).GetComponent<TextMesh>().text; }
	/// <summary>
	/// GameObject.Find sees active objects only, so a hidden object counts as not shown.
	/// </summary>
	protected static bool Shown(string name) { return GameObject.Find(name) != null; }
	/// <summary>
	/// A missing button fails by name instead of the click doing nothing.
	/// </summary>
	protected static void Click(string name) { Assert.True(Host.Click(name), name + " is not there to click"); }

	protected void NoScriptThrew() { Assert.True(Engine.Exceptions == 0, log.ToString()); }
}
