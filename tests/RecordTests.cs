/*
 * Checks, through PlayerPrefs, what oblatra_statistics and bufferme store when a round starts and
 * ends. It covers the encrypted record queued under the user's name, its per-game codes, and each
 * user's queue start and end counters. Each test chooses a user and child, makes the static calls
 * in game order, then reads the keys back.
 */
using UnityEngine;
using Xunit;

/// <summary>The statistics record and bufferme's queue, as the game's end and back buttons make them.</summary>
public class RecordTests : GameTest
{
	/// <summary>
	/// Selects a single child so records carry an id; the record test expects the third
	/// SaveKidsNames argument, c-11, as child_id.
	/// </summary>
	static void SelectChild(string username)
	{
		bufferme.SetUsername(username);
		bufferme.SaveKidsNames("Anna", "", "c-11", 0);
		bufferme.SetMaxNrKids(1);
		bufferme.SetKidName("Anna");
	}

	/// <summary>
	/// Entry keys join username, bufferme and index, and their values are stored encrypted.
	/// </summary>
	static string Queued(string username, int index) { return bufferme.Decrypt(PlayerPrefs.GetString(username + "bufferme" + index)); }

	/// <summary>
	/// The finished code depends on the game as well as the flags: labyrinth gives 1, 2, 3 for won,
	/// finished only and unfinished, yet market gives 1 for finished but not won.
	/// </summary>
	[Theory]
	[InlineData("match", true, true, 1, 1)]
	[InlineData("match", false, false, 1, 2)]
	[InlineData("labyrinth", true, true, 2, 1)]
	[InlineData("labyrinth", true, false, 2, 2)]
	[InlineData("labyrinth", false, false, 2, 3)]
	[InlineData("puzzle", false, false, 3, 2)]
	[InlineData("market", true, false, 4, 1)]
	[InlineData("bookduet", true, true, 5, 1)]
	public void RecordCarriesTheGameAndItsFinishedCode(string gameId, bool finished, bool won, int gameCode, int finishedCode)
	{
		SelectChild("parent@example.com");
		PlayerPrefs.SetString("gameId", gameId);
		PlayerPrefs.SetInt("myscore", 40);
		PlayerPrefs.SetInt("level", 2);
		PlayerPrefs.SetInt("mode", 1);
		oblatra_statistics.SaveGameStartData();
		oblatra_statistics.SaveGameEndedData(finished, won);
		Assert.Matches("^started_date;\\d{4}-\\d\\d-\\d\\d \\d\\d:\\d\\d:\\d\\d;finished_date;[^;]+;child_id;c-11;gameID;" + gameCode +
			";score;40;level;2;mode;1;penalty;0;finished;" + finishedCode + "$", Queued("parent@example.com", 0));
	}

	[Fact]
	public void GuestRoundsAreNeverQueued()
	{
		bufferme.SetUsername("parent@example.com");
		oblatra_statistics.SaveGameStartData();
		oblatra_statistics.SaveGameEndedData(true, true);
		bufferme.SetKidName("GUEST");
		oblatra_statistics.SaveGameEndedData(true, true);
		bufferme.BufferCode("child_id;c-11");
		// No start time is kept and the end counter stays 0, so nothing is queued without a
		// selected child or for GUEST.
		Assert.False(PlayerPrefs.HasKey("SavebufferStartDateTime"));
		Assert.Equal(0, PlayerPrefs.GetInt("parent@example.combufferme_end"));
	}

	[Fact]
	public void EachUserHasItsOwnQueueThatStartsOverOnceDrained()
	{
		SelectChild("one@example.com");
		bufferme.BufferCode("score;1");
		bufferme.BufferCode("score;2");
		bufferme.SetUsername("two@example.com");
		bufferme.BufferCode("score;3");
		Assert.Equal("score;1", Queued("one@example.com", 0));
		Assert.Equal("score;2", Queued("one@example.com", 1));
		Assert.Equal("score;3", Queued("two@example.com", 0));
		Assert.Equal(2, PlayerPrefs.GetInt("one@example.combufferme_end"));

		// Start 1 equals end 1, so the queue counts as drained; the next entry rewrites index 0
		// and both counters restart.
		PlayerPrefs.SetInt("two@example.combufferme_start", 1);
		bufferme.BufferCode("score;4");
		Assert.Equal("score;4", Queued("two@example.com", 0));
		Assert.Equal(0, PlayerPrefs.GetInt("two@example.combufferme_start"));
		Assert.Equal(1, PlayerPrefs.GetInt("two@example.combufferme_end"));
	}
}
