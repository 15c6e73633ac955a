using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Helpers: a fresh engine with the example's scenes, and ways to reach what the game holds.
public static class Game
{
	/// <summary>
	/// Tests share the static Host and SaveSystem.Instance, which is why parallel runs are
	/// disabled. Each load starts from a reset host and fresh save data, with scenes registered
	/// again after the reset.
	/// </summary>
	public static void Load(string level)
	{
		Host.Reset();
		SaveSystem.Instance.UnloadAllData();
		Scenes.Register();
		Host.LoadLevel(level);
	}

	// Enters a level as from the stairs: the splash, then a key once it may be passed.
	public static void Enter(string level)
	{
		Load(level);
		SaveSystem.Instance.SaveSplashTextureToDraw(Scenes.Tex("GUI/LevelUp"));
		// The splash is set before the 1.2 s run so that the key press meets it.
		Host.Run(1.2f);
		Key(KeyCode.Space);
	}

	// A small scene of the test's own beside the objects every scene holds, with the pawns running.
	public static void Scene(System.Action build)
	{
		Host.Reset();
		SaveSystem.Instance.UnloadAllData();
		Scenes.Register();
		SaveSystem.Instance.SaveSplashTextureToDraw(Scenes.Tex("GUI/LevelUp"));
		Host.RegisterLevel("Test", () => { Scenes.Common(30, 30, false); build(); Scenes.BakePaths(); });
		Host.LoadLevel("Test");
		// One step starts the level's objects. Then the splash is turned off and the pawns
		// resumed, so the test scene runs at once.
		Host.Step();
		Get<LevelChangeScreen>("Main Camera").bshouldDrawLoadSplash = false;
		World.ResumeAllPawns();
	}

	public static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
	public static Worldentity World => Get<Worldentity>("WorldEntities");
	public static GameObject Player => GameObject.Find("Player");
	public static AIGuardController Guard => Get<AIGuardController>("Guard01");

	public static void Teleport(float x, float z)
	{
		Player.transform.position = new Vector3(x, 1, z);
		Host.Step();
	}

	public static void Move(float x, float z, float seconds)
	{
		Host.Hold("Player1_Horizontal", x);
		Host.Hold("Player1_Vertical", z);
		Host.Run(seconds);
		Host.Release("Player1_Horizontal");
		Host.Release("Player1_Vertical");
	}

	public static void Hold(string button, float seconds)
	{
		Host.Hold(button);
		Host.Run(seconds);
		Host.Release(button);
	}

	public static void Key(KeyCode key)
	{
		Host.PressKey(key);
		Host.Step();
	}

	public static void Click(float x, float y)
	{
		Host.Click(x, y);
		Host.Run(2 * Host.FixedStep);
	}

	public static bool Drew(string text) => Host.Drawn.Any(d => d.Contains(text));

	// Steps until the condition holds or the time runs out; true when it held.
	public static bool Until(System.Func<bool> condition, float seconds)
	{
		// The condition is checked before each step and once more after the last. This takes about
		// seconds / FixedStep steps at most.
		for (float t = 0; t < seconds; t += Host.FixedStep)
		{
			if (condition()) return true;
			Host.Step();
		}
		return condition();
	}
}
