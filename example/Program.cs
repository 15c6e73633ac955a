/*
 * Builds the scenes, loads level 0, prints the help line and a first snapshot, then reads standard
 * input until the game requests quit or input ends. Each line that is not blank and not a #
 * comment is echoed, turned into simulated input by Run, and followed by a fresh snapshot from
 * Show. A command that Run rejects prints the help line again.
 */
using System;
using System.Globalization;
using UnityEngine;

// The host's part of the game: loads the first scene, steps the frames and takes the player's
// input as typed commands, one a line. After each command it prints what the game shows.
public static class Program
{
	const string Help = "commands: wait S | move X Z S | hold BUTTON S | key NAME | click X Y | show";

	public static void Main()
	{
		Scenes.Register();
		Host.LoadLevel(0);
		Console.WriteLine(Help);
		Show();
		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			// RemoveEmptyEntries keeps repeated spaces from producing empty words, so a blank line
			// gives zero words and is skipped.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			if (!Run(words)) Console.WriteLine(Help);
			Show();
		}
	}

	/// <summary>
	/// InvariantCulture makes "0.5" parse the same whatever the machine's locale is.
	/// </summary>
	static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

	static bool Run(string[] w)
	{
		// A missing argument raises IndexOutOfRangeException, a bad number raises FormatException,
		// and an unknown key name raises ArgumentException from Enum.Parse. All three are caught,
		// so Run returns false and the help line is printed. An unknown command word falls through
		// the switch and gives false in the same way.
		try
		{
			switch (w[0])
			{
				case "wait": Host.Run(Number(w[1])); return true;
				case "move":
					// For example, "move 1 0 0.5" holds the horizontal axis at 1 and the vertical
					// axis at 0 for half a second, then releases both.
					float x = Number(w[1]), z = Number(w[2]), moveSeconds = Number(w[3]);
					Host.Hold("Player1_Horizontal", x);
					Host.Hold("Player1_Vertical", z);
					Host.Run(moveSeconds);
					Host.Release("Player1_Horizontal");
					Host.Release("Player1_Vertical");
					return true;
				case "hold":
					float holdSeconds = Number(w[2]);
					Host.Hold(w[1]);
					Host.Run(holdSeconds);
					Host.Release(w[1]);
					return true;
				// The key name is matched without regard to case. Two fixed steps are run after
				// the press or click so that it has been stepped through before Show reads the
				// state.
				case "key": Host.PressKey(Enum.Parse<KeyCode>(w[1], true)); Host.Run(2 * Host.FixedStep); return true;
				case "click": Host.Click(Number(w[1]), Number(w[2])); Host.Run(2 * Host.FixedStep); return true;
				case "show": return true;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException) { }
		return false;
	}

	static void Show()
	{
		Console.WriteLine("level: " + Application.loadedLevelName);
		foreach (string drawn in Host.Drawn) Console.WriteLine("  gui: " + drawn);
		GameObject player = GameObject.Find("Player");
		// If WorldEntities is absent, world is null and the player line is skipped.
		Worldentity world = GameObject.Find("WorldEntities")?.GetComponent<Worldentity>();
		if (player != null && world != null)
		{
			Console.WriteLine("  player " + player.transform.position + "  score " + world.score + "  heat " + world.heat);
		}
		foreach (UnityEngine.Object tip in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)))
		{
			// Text meshes whose text is empty are left out, so only visible cost tips are listed.
			if (((TextMesh)tip).text != string.Empty) Console.WriteLine("  cost tip: " + ((TextMesh)tip).text);
		}
		foreach (GameObject guard in GameObject.FindGameObjectsWithTag("Guard"))
		{
			Console.WriteLine("  " + guard.name + " " + guard.transform.position + " " + guard.GetComponent<BaseAIController>().State);
		}
	}
}
