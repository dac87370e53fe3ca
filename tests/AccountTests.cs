/*
 * Runs the account flows against a GameServer started in this process. Each test drives the login
 * popup and menu through host commands, then checks what bufferme stores, which children the menu
 * shows, the lines written to the host's output, and the scores the server records. The
 * constructor runs after GameTest's constructor, which resets the engine, the PlayerPrefs file and
 * the environment. It then starts the server and points the game at it. Tests stop and restart the
 * server, or shorten its token lifetime, to reach the network-failure and expiry paths.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Server;
using UnityEngine;
using Xunit;

/// <summary>
/// The accounts against the server stand-in, started in-process on a free port: log in, restore,
/// log out, choosing a server child, uploads and the stored tokens.
/// </summary>
public class AccountTests : GameTest
{
	/// <summary>
	/// The test bodies stop it, restart it and change its lifetime; Dispose stops it.
	/// </summary>
	readonly GameServer server;

	public AccountTests()
	{
		// Binding to port 0 lets the system pick a free port. The listener is stopped right away
		// so that the server can bind that port itself.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server = new GameServer(Path.Combine(AppContext.BaseDirectory, "accounts.json"), port, TimeSpan.FromHours(1), output);
		server.Start();
		// This replaces the closed port that GameTest's constructor set, so the game's requests
		// reach this server.
		Environment.SetEnvironmentVariable("GAME_SERVER", server.Address);
	}

	public override void Dispose()
	{
		// The server is stopped before the base Dispose restores the output writers and deletes
		// the prefs file.
		server.Stop();
		base.Dispose();
	}

	static void LogIn(string username, string password)
	{
		// The final wait gives the login exchange time to finish before the caller asserts on its
		// result.
		Run("tap logon\ntap usernamebg\ntype " + username + "\ntap passwordbg\ntype " + password + "\ntap loginok\nwait 2");
	}

	/// <summary>The child list for a token, as the server answers it now.</summary>
	static string ChildList(string token)
	{
		WWWForm form = new WWWForm();
		// The header table comes from the form and gets a Bearer token. The same form's data is
		// posted along with it.
		Hashtable headers = form.headers;
		headers["Authorization"] = "Bearer " + token;
		form.AddField("empty", "empty");
		WWW list = new WWW(button_loginok.urlroot + "childList", form.data, headers);
		// When the request fails, the error text is returned instead of a body. A revoked token
		// gives "401 Unauthorized", as the logout test expects.
		return list.error ?? list.text;
	}

	[Fact]
	public void LogInSavesTheTokensAndShowsTheChildren()
	{
		LaunchToMenu();
		Run("tap logon\ntap usernamebg\ntype parent@example.com\ntap passwordbg\ntype secret1");
		// One asterisk is shown per typed character: seven for a seven-letter password.
		Assert.Equal("*******", Text("password"));
		Run("tap loginok\nwait 2");
		Assert.Null(Find("popuplogin"));
		Assert.NotNull(Find("Anna"));
		Assert.NotNull(Find("Leo"));
		Assert.NotNull(Find("logout"));
		Assert.Null(Find("logon"));
		Assert.Equal("Anna", Shown("selectedchild"));
		Assert.Equal("parent@example.com", bufferme.GetUsername());
		Assert.Equal("c-11", bufferme.GetKidId());
		// The server's list for the live token also carries the second child, c-12.
		Assert.Contains("\"child_id\":\"c-12\"", ChildList(bufferme.GetToken()));
		// The value saved under savetoken is not the token bufferme returns, so the token is
		// stored in another form.
		Assert.NotEqual(bufferme.GetToken(), PlayerPrefs.GetString("savetoken"));
		// After login, analytics dimension 11 carries the member id m-1001.
		Assert.Contains("dimension 11 m-1001", output.ToString());
		Assert.DoesNotContain("Exception", log.ToString());

		// Tapping the second child's label switches the stored kid id and the selected-child
		// label.
		Run("tap Leo\nwait 0.5");
		Assert.Equal("c-12", bufferme.GetKidId());
		Assert.Equal("Leo", Shown("selectedchild"));
	}

	[Fact]
	public void LogInErrorsShowTheirMessagesAndCloseBackToTheLogin()
	{
		LaunchToMenu();
		// Each failure path shows its own title: a wrong password, an empty username, and then a
		// stopped server.
		LogIn("parent@example.com", "wrong");
		Assert.Equal("Wrong password", Text("MessageTitle"));
		Run("tap closemessage\nwait 0.5");
		Assert.NotNull(Find("login"));
		Run("tap closelogin\nwait 0.5");

		LogIn("", "secret1");
		Assert.Equal("Login failed", Text("MessageTitle"));
		Run("tap closemessage\nwait 0.5\ntap closelogin\nwait 0.5");

		// The server is restarted before the test ends, so Dispose can stop a running server.
		server.Stop();
		LogIn("parent@example.com", "secret1");
		Assert.Equal("No network", Text("MessageTitle"));
		server.Start();
	}

	[Fact]
	public void RestoreTakesTheServersListRefreshingAnExpiredToken()
	{
		LaunchToMenu();
		LogIn("solo@example.com", "secret2");
		Launch("basicmenu");
		Run("wait 1.5");
		Assert.NotNull(Find("Mia"));
		// A token that is still valid restores without a refreshToken call.
		Assert.DoesNotContain("refreshToken", output.ToString());

		// The server's clock is real time, so the test sleeps 400 ms past a 300 ms lifetime. The
		// next restore must call refreshToken (answered 200) and store a new token.
		server.lifetime = TimeSpan.FromMilliseconds(300);
		Thread.Sleep(400);
		string expired = bufferme.GetToken();
		Launch("basicmenu");
		Run("wait 1.5");
		Assert.Contains("refreshToken 200", output.ToString());
		Assert.NotEqual(expired, bufferme.GetToken());
		Assert.NotNull(Find("Mia"));
	}

	[Fact]
	public void RestoreFallsBackToGuestOrTheLoginPopupOrTheSavedChildren()
	{
		LaunchToMenu();
		LogIn("parent@example.com", "secret1");

		// With a zero lifetime, the saved token is already expired when the menu restores, and the
		// restore ends on the login popup.
		server.lifetime = TimeSpan.Zero;
		Launch("basicmenu");
		Run("wait 1.5");
		Assert.NotNull(Find("login"));

		// Port 9 is closed, so the restore cannot reach any server and falls back to the children
		// saved on the device.
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:9");
		Launch("basicmenu");
		Run("wait 1.5");
		Assert.NotNull(Find("Anna"));
		Assert.NotNull(Find("Leo"));

		Environment.SetEnvironmentVariable("GAME_SERVER", server.Address);
		// An unknown refresh token, stored in the form bufferme uses, is refused with 401. The
		// menu then falls back to guest: no children, the logon button, and the guest label at y
		// 0.77.
		PlayerPrefs.SetString("saverefresh", bufferme.Encrypt("unknown"));
		Launch("basicmenu");
		Run("wait 1.5");
		Assert.Contains("refreshToken 401", output.ToString());
		Assert.Null(Find("Anna"));
		Assert.NotNull(Find("logon"));
		Assert.Equal(0.77f, Find("guest").transform.position.y, 2);
	}

	[Fact]
	public void LogOutRevokesTheTokensAndClearsTheChildren()
	{
		LaunchToMenu();
		LogIn("parent@example.com", "secret1");
		string token = bufferme.GetToken();
		// Logging out calls implicitToken and then logout, each answered 200. After that, the old
		// token gets a 401 from childList, and bufferme holds an empty token, zero kids and the
		// GUEST name.
		Run("tap logout\nwait 2");
		Assert.Contains("implicitToken 200", output.ToString());
		Assert.Contains("logout 200", output.ToString());
		Assert.Equal("401 Unauthorized", ChildList(token));
		Assert.Equal("", bufferme.GetToken());
		Assert.Equal(0, bufferme.GetMaxNrKids());
		Assert.Null(Find("Anna"));
		Assert.NotNull(Find("logon"));
		Assert.Equal("GUEST", bufferme.GetKidName());
	}

	[Fact]
	public void RoundsOfALoggedInChildAreUploadedAndKeptWhileTheServerIsDown()
	{
		LaunchToMenu();
		LogIn("parent@example.com", "secret1");
		Run("tap PLAYSPRITE\nwait 0.5\ntap easy\nwait 2");
		FinishEasyRound();
		Run("tap winner\nwait 0.2\ntap back\nwait 3.5");
		Assert.Single(server.scores);
		// Three pairs at 20 points each give score=60. The record is prefixed by the member id and
		// carries the child id c-11, level 1, mode 1 and finished=1.
		Assert.Matches("^m-1001 started_date=\\d{4}-\\d\\d-\\d\\d \\d\\d:\\d\\d:\\d\\d&finished_date=[^&]+&child_id=c-11&score=60&level=1&mode=1&penalty=0&finished=1$", server.scores[0]);
		Assert.Contains("SENDING COMPLETED", Engine.labels[0]);

		server.Stop();
		// With the server down, a round left by btn_back stays queued. The queue counters are kept
		// under keys prefixed with the username, and end minus start is 1.
		Run("tap PLAYSPRITE\nwait 0.5\ntap easy\nwait 2\ntap btn_back\nwait 0.2\ntap back\nwait 4");
		Assert.Equal(1, PlayerPrefs.GetInt("parent@example.combufferme_end") - PlayerPrefs.GetInt("parent@example.combufferme_start"));
		server.Start();
		Run("wait 3.5");
		Assert.Equal(2, server.scores.Count);
		// Once the server is back, the queued record is sent, and it carries finished=2.
		Assert.Contains("finished=2", server.scores[1]);
	}

	[Fact]
	public void QueueSendsTheOldestFirstAndKeepsARecordTheServerRefuses()
	{
		LaunchToMenu();
		LogIn("parent@example.com", "secret1");
		string token = bufferme.GetToken();
		// BufferCode takes key;value pairs, which are sent as key=value form fields joined by &,
		// as the next assertions show.
		bufferme.BufferCode("child_id;c-11;score;1");
		bufferme.BufferCode("child_id;c-12;score;2");
		Run("wait 3");
		// After the first wait, only the oldest of the two records has been sent.
		Assert.Single(server.scores);
		Assert.Equal("m-1001 child_id=c-11&score=1", server.scores[0]);
		// With a revoked access token, the second record is refused with 401 and kept in the
		// queue.
		bufferme.SetTokens("revoked", bufferme.GetRefresh());
		Run("wait 3");
		Assert.Single(server.scores);
		Assert.Contains("SENDING FAILED : 401 Unauthorized", Engine.labels[0]);
		bufferme.SetTokens(token, bufferme.GetRefresh());
		Run("wait 3");
		Assert.Equal("m-1001 child_id=c-12&score=2", server.scores[1]);
		// Equal start and end counters mean the queue is empty.
		Assert.Equal(PlayerPrefs.GetInt("parent@example.combufferme_end"), PlayerPrefs.GetInt("parent@example.combufferme_start"));
	}
}
