/*
 * A lazily created plain class rather than a component, so its fields survive scene loads.
 * UnloadAllData swaps in a fresh instance, which means callers must go through Instance again
 * instead of keeping a reference. Object states are stored per loaded level name and keyed by a
 * Vector3.
 */
using UnityEngine;
using System.Collections.Generic;

// What the game keeps across level loads: the score, when the game started, co-op mode, where the player arrives,
// the objects' states per level, the hint and the splash to draw.
public class SaveSystem
{
	public enum SpawnState { Up, Down, Prison }

	private static SaveSystem instance;
	private float score;
	private float startTime;
	private bool isCoop;
	/// <summary>
	/// Null until a spawn state is saved, so callers can tell that nothing was recorded.
	/// </summary>
	private SpawnState? spawnState;
	private Texture splashTexture;
	private string currentHint;
	/// <summary>
	/// The outer key is Application.loadedLevelName and the inner key is the object's Vector3.
	/// </summary>
	private Dictionary<string, Dictionary<Vector3, string>> levelStates = new Dictionary<string, Dictionary<Vector3, string>>();
	private string[] hints = {
		"Guards see you within ten steps when you stand in front of them.",
		"Cameras raise the heat while you stand in their view.",
		"Motion detectors only notice you while you move.",
		"When the heat meter fills up, an agent comes after you.",
		"Pay to knock out a guard; he sleeps for thirty seconds.",
		"Getting caught costs you 500 once you hold more than 1100."
	};

	public static SaveSystem Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new SaveSystem();
			}
			return instance;
		}
	}

	public float LoadScore()
	{
		return score;
	}

	public void SaveScore(float score)
	{
		this.score = score;
	}

	public float LoadStartTime()
	{
		return startTime;
	}

	public void SaveStartTime(float startTime)
	{
		this.startTime = startTime;
	}

	public bool IsCoop()
	{
		return isCoop;
	}

	public void SaveCoopState(bool isCoop)
	{
		this.isCoop = isCoop;
	}

	public void SavePlayerGoingUpOrDownOrToPrison(SpawnState state)
	{
		spawnState = state;
	}

	public SpawnState? LoadPlayerGoingUpOrDownOrToPrison()
	{
		return spawnState;
	}

	public void SaveState(Vector3 objectHash, string state)
	{
		StatesOfThisLevel()[objectHash] = state;
	}

	public bool HasSavedState(Vector3 objectHash)
	{
		return StatesOfThisLevel().ContainsKey(objectHash);
	}

	public string LoadState(Vector3 objectHash)
	{
		// Throws KeyNotFoundException when nothing was saved for that key, so HasSavedState is
		// checked first.
		return StatesOfThisLevel()[objectHash];
	}

	public string loadNewHint()
	{
		string previous = loadCurrentHint();
		// Draws at random until the hint differs from the previous one. With six distinct hints a
		// different one is always available, and hints[0] is the starting hint.
		while (currentHint == previous)
		{
			currentHint = hints[Random.Range(0, hints.Length)];
		}
		return currentHint;
	}

	public string loadCurrentHint()
	{
		if (currentHint == null)
		{
			currentHint = hints[0];
		}
		return currentHint;
	}

	public void SaveSplashTextureToDraw(Texture texture)
	{
		splashTexture = texture;
	}

	public Texture LoadSplashTextureToDraw()
	{
		return splashTexture;
	}

	public void UnloadAllData()
	{
		// Only the static field is replaced; an object obtained earlier still holds the old data.
		instance = new SaveSystem();
	}

	private Dictionary<Vector3, string> StatesOfThisLevel()
	{
		// The current level's dictionary is created the first time it is touched.
		if (!levelStates.ContainsKey(Application.loadedLevelName))
		{
			levelStates[Application.loadedLevelName] = new Dictionary<Vector3, string>();
		}
		return levelStates[Application.loadedLevelName];
	}
}
