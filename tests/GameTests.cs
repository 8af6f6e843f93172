/*
 * Plays the game through Program.Do as typed lines and checks the printed screen, the text boxes,
 * the static round and score counters, the ad flags, the rate prompt and the save file. xUnit
 * makes a new instance per test, so the constructor clears the ad flags and rebuilds the scene
 * into a fresh temporary folder each time. Game time moves only through wait and swipe, at 1/64 s
 * a frame.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// One class, so that the tests run one at a time: the game keeps static state.
public class GameTests
{
	/// <summary>
	/// words [i] is answered by swipes [i], and SWIPE reuses the RIGHT swipe.
	/// </summary>
	static string[] words = { "RIGHT", "LEFT", "UP", "DOWN", "SWIPE" };
	static string[] swipes = { "100 0", "-100 0", "0 100", "0 -100", "100 0" };
	string folder = Directory.CreateTempSubdirectory ().FullName;

	public GameTests ()
	{
		AdmobMainScreen.bannerShow = AdmobMainScreen.canShowFullscreenAd = AdmobMainScreen.isFullScreenLoaded = false;
		Program.Build (folder);
	}

	static string Text (string name)
	{
		return Program.texts [name].text;
	}

	static bool Shows (string name)
	{
		return Program.objects [name].activeSelf;
	}

	static void Start ()
	{
		Program.Do ("play");
		Program.Do ("wait 2");
	}

	static void Lose ()
	{
		Program.Do ("play");
		Program.Do ("wait 6.5");
	}

	// Swipes as a player reads each command, where every "NOT" turns it round, then waits for the
	// next round's tick, while the game goes on.
	static void PlayTo (int round)
	{
		while (SwipeDetection.numRounds < round && Program.game.gameStart) {
			// With both boxes empty there is no command to read, as during the right-brain intro,
			// so wait 2 s.
			if (Text ("commandRed") + Text ("commandBlue") == "")
				Program.Do ("wait 2");
			string[] said = (Text ("commandRed") + Text ("commandBlue")).Split (' ');
			// A NOT before the word makes (said.Length - 1) % 2 equal 1, and XOR 1 swaps the index
			// with its partner: NOT UP gives 2 ^ 1 = 3, the swipe 0 -100, and 0 and 1 swap RIGHT
			// and LEFT.
			Program.Do ("swipe " + swipes [Array.IndexOf (words, said [^1]) ^ (said.Length - 1) % 2]);
			int now = SwipeDetection.numRounds;
			// This steps one frame at a time until the round counter moves or the game ends, so
			// the next pass reads the new command.
			while (SwipeDetection.numRounds == now && Program.game.gameStart)
				Program.Do ("wait 0.015625");
		}
	}

	[Fact]
	public void StartScreenShowsOnlyTheStartPanelAndIgnoresSwipes ()
	{
		Assert.Equal ("startPanel\n", Program.Do ("swipe 300 0"));
	}

	[Fact]
	public void PlayShowsTheIntroThenRoundOne ()
	{
		Assert.Equal ("leftBrain\n", Program.Do ("play"));
		Assert.Equal ("scorePanel leftBrainImage\ncommandRed: SWIPE  startText: 5  scoreText: 0  roundText: 1", Program.Do ("wait 2"));
		Assert.True (AdmobMainScreen.bannerShow);
	}

	[Fact]
	public void RoundOnePassesAnySwipeThenTheCommandIsJudged ()
	{
		Start ();
		Program.Do ("swipe 0 -100");
		Program.Do ("wait 0.5");
		Assert.Equal ("2", Text ("roundText"));
		PlayTo (3);
		// swipes [i] goes in direction i + 1, so this is never the command.
		Program.Do ("swipe " + swipes [Program.game.command % 4]);
		Assert.Equal ("WRONG!", Text ("startText"));
		Program.Do ("wait 2");
		Assert.True (Shows ("endPanel"));
	}

	[Fact]
	public void RoundsAreRedThenBlueAfterTheRightBrainIntro ()
	{
		Start ();
		PlayTo (6);
		Assert.NotEqual ("", Text ("commandRed"));
		Assert.Equal ("", Text ("commandBlue"));
		PlayTo (7);
		Assert.True (Shows ("rightBrain") && !Shows ("scorePanel"));
		Program.Do ("wait 2");
		Assert.True (Shows ("rightBrainImage") && Shows ("scorePanel") && !Shows ("rightBrain"));
		Assert.NotEqual ("", Text ("commandBlue"));
		Assert.Equal ("5", Text ("startText"));
		// A wrong swipe during the intro ends the game once, and the timer stays stopped.
		Program.Build (folder);
		Start ();
		PlayTo (7);
		Program.Do ("swipe " + swipes [Program.game.command % 4]);
		Program.Do ("wait 7");
		Assert.Equal (1, Program.game.fs.numGames);
		Assert.False (Shows ("rightBrain") || Shows ("scorePanel"));
	}

	[Fact]
	public void TimerCountsDownScoresTimeLeftAndRunsOut ()
	{
		Start ();
		Program.Do ("wait 0.5");
		Assert.Equal ("4", Text ("startText"));
		PlayTo (2);
		Program.Do ("wait 1");
		PlayTo (3);
		// In GameOverShowsTheScoreAndSavesTheBest the same rounds with no pause reach 25, so the
		// one second waited in round 2 costs 10 points.
		Assert.Equal ("15", Text ("scoreText"));
		Program.Do ("wait 2.5");
		Assert.Equal ("TIME OVER!", Text ("startText"));
	}

	[Fact]
	public void GameOverShowsTheScoreAndSavesTheBest ()
	{
		Start ();
		PlayTo (3);
		Program.Do ("wait 4.5");
		Assert.True (Shows ("endPanel"));
		Assert.Equal ("Score: 25", Text ("finalScore"));
		// The save file holds the high score, then the games played.
		Assert.Equal (new[] { "25", "1" }, File.ReadAllLines (Path.Combine (folder, "save.txt")));
		// Rebuilding reloads FileSave from the same folder, so after the lost game the high score
		// stays 25 and only the count rises.
		Program.Build (folder);
		Lose ();
		Assert.Equal (new[] { "25", "2" }, File.ReadAllLines (Path.Combine (folder, "save.txt")));
	}

	[Fact]
	public void RatingPanelComesAtCounts10And15UntilRateUsOrNever ()
	{
		// The counter starts at 9. The panel is expected on exactly the games where count is 10
		// and 15, and later dismisses it each time.
		PlayerPrefs.SetInt ("Rate", 9);
		for (int count = 9; count <= 15; count++) {
			Lose ();
			Assert.Equal (count % 5 == 0, Shows ("ratePanel"));
			Program.Do ("later");
		}
		StringWriter output = new StringWriter ();
		// This captures OpenURL's console line, to check that never opens nothing and rate opens
		// the store page once.
		Console.SetOut (output);
		foreach (string button in new[] { "never", "rate" }) {
			PlayerPrefs.SetInt ("Rate", 10);
			Lose ();
			Program.Do (button);
			Lose ();
			// Both buttons leave the counter at -1, and a further game does not change it.
			Assert.Equal (-1, PlayerPrefs.GetInt ("Rate"));
		}
		Assert.Equal ("OpenURL market://details?id=com.lorlenix.leftrightbrain\n", output.ToString ());
	}

	[Fact]
	public void SwipesWithin30DegreesOfAnAxisCountAndOthersDoNot ()
	{
		Start ();
		// A 45-degree swipe and a zero-length one are not counted.
		Program.Do ("swipe 100 100");
		Program.Do ("swipe 0 0");
		Assert.Equal (0, Program.game.swipeNumber);
		for (int i = 0; i < 4; i++) {
			Program.Do ("swipe " + swipes [i]);
			Assert.Equal (i + 1, Program.game.swipeNumber);
		}
	}

	[Fact]
	public void ReadingTheCommandPassesEveryRoundWithTimeAndMultiplierFromRounds20And30 ()
	{
		Start ();
		PlayTo (21);
		Assert.Equal ("4", Text ("startText"));
		Assert.Equal (490, SwipeDetection.score);
		PlayTo (31);
		Assert.Equal ("3", Text ("startText"));
		Assert.Equal (910, SwipeDetection.score);
	}

	[Fact]
	public void FullScreenAdFlagsFollowEveryOtherGame ()
	{
		Lose ();
		// After one game neither flag is set; after the second both are, and play clears
		// isFullScreenLoaded.
		Assert.False (AdmobMainScreen.canShowFullscreenAd || AdmobMainScreen.isFullScreenLoaded);
		Lose ();
		Assert.True (AdmobMainScreen.canShowFullscreenAd && AdmobMainScreen.isFullScreenLoaded);
		Program.Do ("play");
		Assert.False (AdmobMainScreen.isFullScreenLoaded);
	}
}
