/*
 * Drives the game's scenes through host commands. The scenes covered are the loaders, the level
 * choice in mainmenu, the memory board for each mode, scoring and the timer, the back paths, the
 * end of a round, and the 2D Toolkit demo. StartGame stores GameMode before loading the game
 * scene, because the board is chosen from that value. Cards and FaceUp read the board's children
 * and each card's animal renderer to tell which cards are shown. Scores are read from the score
 * text and from PlayerPrefs.
 */
using Host;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Loaders, the level choice, the memory game and its timer, the end of a round and the 2D Toolkit demo.</summary>
public class GameTests : GameTest
{
	/// <summary>The game scene for that mode, with the music that the splash leaves behind.</summary>
	static void StartGame(string mode)
	{
		// The mode is stored first, because the game scene picks its board from GameMode when it
		// loads.
		PlayerPrefs.SetString("GameMode", mode);
		Launch("splash");
		// LoadLevel only records the pending scene. The wait lets the host switch to it and lay
		// out the board.
		Application.LoadLevel("game");
		Run("wait 0.5");
	}

	/// <summary>
	/// Each child of the easy board is one card.
	/// </summary>
	static GameObject[] Cards() { return Find("memory").GetComponent<LoadMemory>().mEasyGame.transform.Cast<Transform>().Select(t => t.gameObject).ToArray(); }
	/// <summary>
	/// A card counts as face up when the renderer of its animal child is enabled.
	/// </summary>
	static bool FaceUp(GameObject card) { return HelperOblatraMenu.FindInChildren(card, "animal").renderer.enabled; }

	[Fact]
	public void LoadersOpenTheirScenes()
	{
		Launch("loading");
		Run("wait 0.1");
		Assert.Equal("mainmenu", Engine.loadedScene);
		Launch("loadingback");
		Run("wait 0.1");
		Assert.Equal("basicmenu", Engine.loadedScene);
	}

	[Theory]
	[InlineData("easy", "banner_l")]
	[InlineData("medium", "banner_m")]
	[InlineData("hard", "banner_r")]
	public void ChosenModeIsStoredAndTheGameOpens(string mode, string banner)
	{
		Launch("mainmenu");
		Run("wait 0.1\ntap " + mode + "\nwait 0.2");
		Assert.Equal(mode, PlayerPrefs.GetString("GameMode"));
		// Tapping a mode plays that side's banner animation. After 0.9 s the title has moved to y
		// 1.75, but the scene is still mainmenu; by 1.3 s the game has opened.
		Assert.True(Find(banner).animation.isPlaying);
		Run("wait 0.7");
		Assert.Equal(1.75f, Find("title").transform.position.y, 2);
		Assert.Equal("mainmenu", Engine.loadedScene);
		Run("wait 0.4");
		Assert.Equal("game", Engine.loadedScene);
	}

	[Fact]
	public void BackButtonAndBackKeyLeaveTheLevelChoice()
	{
		Launch("mainmenu");
		Run("wait 0.1\ntap back\nwait 0.1");
		Assert.Equal("basicmenu", Engine.loadedScene);
		// Leaving by back stores no mode.
		Assert.False(PlayerPrefs.HasKey("GameMode"));
		Launch("home");
		// "key back" is the Escape key, which the home scene also treats as back.
		Run("wait 0.1\nkey back\nwait 0.1");
		Assert.Equal("basicmenu", Engine.loadedScene);
	}

	[Theory]
	[InlineData("easy", "mEasyGame", 6, "06", 1)]
	[InlineData("medium", "mMediumGame", 12, "12", 2)]
	[InlineData("hard", "mHardGame", 24, "24", 3)]
	public void BoardForTheModeGetsEachPictureOnExactlyTwoCards(string mode, string board, int cards, string label, int level)
	{
		StartGame(mode);
		LoadMemory memory = Find("memory").GetComponent<LoadMemory>();
		// Reflection reads the board field that the test case names.
		GameObject active = (GameObject)typeof(LoadMemory).GetField(board).GetValue(memory);
		Assert.True(active.activeSelf);
		// Exactly one of the three boards is active.
		Assert.Equal(1, new[] { memory.mEasyGame, memory.mMediumGame, memory.mHardGame }.Count(b => b.activeSelf));
		List<GameObject> all = active.transform.Cast<Transform>().Select(t => t.gameObject).ToList();
		Assert.Equal(cards, all.Count);
		foreach (IGrouping<string, GameObject> pair in all.GroupBy(c => c.name))
		{
			// Every card name appears on exactly two cards. Both cards' animal sprites share one
			// sprite id.
			Assert.Equal(2, pair.Count());
			Assert.Single(pair.Select(c => HelperOblatraMenu.FindInChildren(c, "animal").GetComponent<tk2dSprite>().spriteId).Distinct());
			// The card's name is card_ followed by the id of its first child sprite; for example,
			// id 4 gives card_4.
			Assert.Equal("card_" + pair.First().GetComponentInChildren<tk2dSprite>().spriteId, pair.Key);
		}
		Assert.All(all, c => Assert.False(FaceUp(c)));
		// The mode label shows the card count in two digits, and level is stored as 1 to 3.
		Assert.Equal(label, Text("modejeu"));
		Assert.Equal(level, PlayerPrefs.GetInt("level"));
	}

	[Fact]
	public void PairsScoreAndLeavePlayMissesCostFiveAboveZeroAndTurnBack()
	{
		StartGame("easy");
		GameObject[] cards = Cards();
		// a, the last card sharing a's name, and the first card with a different name give a pair
		// and a miss.
		GameObject a = cards[0], twinOfA = cards.Last(c => c.name == a.name), b = cards.First(c => c.name != a.name);

		// A miss shows both cards, then turns them back to rotation 0 within 1.5 s. At 0 points, a
		// miss leaves the score at 00 rather than going below zero.
		TapCards(a, b);
		Assert.True(FaceUp(a) && FaceUp(b));
		Run("wait 1.5");
		Assert.False(FaceUp(a) || FaceUp(b));
		Assert.Equal(0f, a.transform.rotation.eulerAngles.y, 1);
		Assert.Equal("00 pts", Text("score"));

		// A pair adds 20 points. It also disables both colliders so the cards cannot be tapped
		// again, and leaves them face up.
		TapCards(a, twinOfA);
		Run("wait 0.5");
		Assert.Equal("20 pts", Text("score"));
		Assert.False(a.collider.enabled || twinOfA.collider.enabled);
		Assert.True(FaceUp(a) && FaceUp(twinOfA));

		// A miss now costs 5, so 20 becomes 15, which is also saved as myscore.
		GameObject c1 = cards.First(c => c.collider.enabled), c2 = cards.First(c => c.collider.enabled && c.name != c1.name);
		TapCards(c1, c2);
		Run("wait 1.5");
		Assert.Equal("15 pts", Text("score"));
		Assert.Equal(15, PlayerPrefs.GetInt("myscore"));

		GameObject twinOfC1 = cards.Last(c => c.name == c1.name);
		// Tapping c1 twice still lets its twin complete the pair, so 15 + 20 = 35.
		Run("tap score");
		Commands.Tap(c1);
		Commands.Tap(c1);
		Commands.Tap(twinOfC1);
		Run("wait 0.5");
		Assert.True(FaceUp(c1) && FaceUp(twinOfC1));
		Assert.Equal("35 pts", Text("score"));
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void TimerShowsMinutesAndSeconds()
	{
		StartGame("easy");
		// 125.2 s is 2 minutes and 5 seconds, shown as 02:05.
		Run("wait 125.2");
		Assert.Equal("02:05", Text("timer"));
	}

	[Fact]
	public void BackLeavesTheGameForHome()
	{
		StartGame("easy");
		Run("tap btn_back\nwait 0.1");
		Assert.Equal("home", Engine.loadedScene);
		StartGame("easy");
		Run("key back\nwait 0.1");
		Assert.Equal("home", Engine.loadedScene);
	}

	[Fact]
	public void WholeRoundShowsTheWinnerWindowThenATapOpensHome()
	{
		StartGame("easy");
		FinishEasyRound();
		// Three pairs at 20 points each make 60.
		Assert.Equal("60 pts", Text("score"));
		GameObject winner = Find("winner");
		Assert.NotNull(winner);
		// The winner window appears first. The correct_answer sound plays by 1 s, and the tappable
		// WinnerText appears by 2 s with the window at half alpha.
		Assert.Null(Find("WinnerText"));
		Run("wait 1");
		Assert.True(winner.audio.isPlaying);
		Assert.Equal("correct_answer", winner.audio.clip.name);
		Run("wait 1");
		Assert.NotNull(Find("WinnerText"));
		Assert.Equal(0.5f, winner.renderer.material.color.a);
		string time = Text("timer");
		Run("wait 2");
		// The timer stops once the round ends.
		Assert.Equal(time, Text("timer"));
		// A round played without logging in leaves the unprefixed bufferme_end at 0.
		Assert.Equal(0, PlayerPrefs.GetInt("bufferme_end"));
		Run("tap WinnerText\nwait 0.1");
		Assert.Equal("home", Engine.loadedScene);
	}

	[Fact]
	public void DemoButtonsSpinTheObjectAndReloadTheScene()
	{
		Launch("tk2ddemo");
		Transform demo = Find("demobutton").transform;
		// The object spins 4° a second each way: 1 s left gives 4°, then 2 s right gives -4°, read
		// as 356°.
		Run("send demobutton SpinLeft\nwait 1");
		Assert.Equal(4f, demo.rotation.eulerAngles.y, 1);
		Run("send demobutton SpinRight\nwait 2");
		Assert.Equal(356f, demo.rotation.eulerAngles.y, 1);
		Run("send demobutton StopSpinning\nwait 1");
		Assert.Equal(356f, demo.rotation.eulerAngles.y, 1);
		Run("send demobutton Reload\nwait 0.1");
		// Reload loads the scene again, so its scene line appears twice and the new object starts
		// unturned.
		Assert.Equal(2, output.ToString().Split("scene tk2ddemo").Length - 1);
		Assert.Equal(0f, Find("demobutton").transform.rotation.eulerAngles.y);
	}
}
