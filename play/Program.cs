// The start: does the host's part that Unity and the phone do. It builds the scene, runs the
// frames through the engine stand-in, turns typed lines into swipes and button presses, and
// prints the screen after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Program
{
	public static SwipeDetection game;
	public static RatingScript rating;
	/// <summary>
	/// Keys are SwipeDetection field names. Build sets each field by reflection from its key, so a
	/// key with no matching public field makes GetField return null and Build throw.
	/// </summary>
	public static Dictionary<string, GameObject> objects;
	public static Dictionary<string, Text> texts;
	const string help = "commands: play | swipe DX DY | wait SECONDS | rate | never | later";

	public static void Main ()
	{
		string folder = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "SwipeGame");
		Directory.CreateDirectory (folder);
		Console.WriteLine (help);
		Console.WriteLine (Build (folder));
		string line;
		while ((line = Console.ReadLine ()) != null)
			Console.WriteLine (Do (line));
	}

	// Builds the scene, wires SwipeDetection's fields by name as Unity does, and runs its first frame.
	public static string Build (string saveFolder)
	{
		Engine.Reset ();
		// This must come before AddComponent<FileSave>, because AddComponent runs Awake at once
		// and Awake reads the save file from this path.
		Application.persistentDataPath = saveFolder;
		objects = new[] { "startPanel", "endPanel", "scorePanel", "ratePanel", "leftBrain", "rightBrain", "leftBrainImage", "rightBrainImage" }.ToDictionary (name => name, name => new GameObject ());
		texts = new[] { "commandRed", "commandBlue", "startText", "scoreText", "finalScore", "roundText" }.ToDictionary (name => name, name => new Text ());
		GameObject main = new GameObject ();
		game = main.AddComponent<SwipeDetection> ();
		game.fs = main.AddComponent<FileSave> ();
		foreach (string name in objects.Keys) {
			// Every object starts hidden; after the first Step the start screen shows only
			// startPanel.
			objects [name].SetActive (false);
			typeof (SwipeDetection).GetField (name).SetValue (game, objects [name]);
		}
		foreach (string name in texts.Keys)
			typeof (SwipeDetection).GetField (name).SetValue (game, texts [name]);
		game.commandText = game.commandRed;
		rating = objects ["ratePanel"].AddComponent<RatingScript> ();
		// This frame runs Start for every behaviour added above, so the fields wired here are
		// already set when Start reads them.
		Engine.Step ();
		return Screen ();
	}

	public static string Do (string line)
	{
		// Runs of spaces are dropped, so a blank line gives no first word and falls to default,
		// which returns help.
		string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		float a, b;
		switch (w.FirstOrDefault ()) {
		case "play" when objects ["startPanel"].activeSelf || objects ["endPanel"].activeSelf:
			game.initGame ();
			break;
		// The swipe takes two frames: a press at the origin, then a release at (DX, DY), so the
		// drag is exactly (DX, DY). Each flag is cleared after its frame so it counts once.
		case "swipe" when w.Length == 3 && Number (w [1], out a) && Number (w [2], out b):
			Input.mousePosition = new Vector2 (0, 0);
			Input.buttonDown = true;
			Engine.Step ();
			Input.buttonDown = false;
			Input.mousePosition = new Vector2 (a, b);
			Input.buttonUp = true;
			Engine.Step ();
			Input.buttonUp = false;
			break;
		case "wait" when w.Length == 2 && Number (w [1], out a):
			// Seconds become whole frames: wait 2 gives 128 Steps and wait 0.015625 gives one
			// Step, while zero or negative waits run none.
			for (int i = 0; i < Math.Round (a / Engine.frame); i++)
				Engine.Step ();
			break;
		case "rate" when objects ["ratePanel"].activeSelf:
			rating.RateUs ();
			break;
		case "never" when objects ["ratePanel"].activeSelf:
			rating.Never ();
			break;
		case "later" when objects ["ratePanel"].activeSelf:
			rating.Later ();
			break;
		// Known commands whose guard failed land here and just reprint the screen; only unknown or
		// malformed input, such as swipe with a missing number, returns help.
		case "play":
		case "rate":
		case "never":
		case "later":
			break;
		default:
			return help;
		}
		return Screen ();
	}

	// The objects that show, then each text that is not empty.
	public static string Screen ()
	{
		// The first line lists the active objects and the second lists each non-empty text as
		// name: text, joined by two spaces.
		return string.Join (" ", objects.Keys.Where (name => objects [name].activeSelf)) + "\n"
			+ string.Join ("  ", texts.Keys.Where (name => texts [name].text != "").Select (name => name + ": " + texts [name].text));
	}

	static bool Number (string word, out float value)
	{
		// The invariant culture keeps 6.5 parsing with a dot whatever the machine's locale.
		return float.TryParse (word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}
}
