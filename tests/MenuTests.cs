/*
 * Covers the launch scenes and the basicmenu scene. Tests set the locale and the list of installed
 * packages through environment variables before each launch, then drive taps, drags, keys and
 * waits and read positions, sprite names, shown texts, PlayerPrefs and the host's output. Panels
 * are told apart by local z: the panel in front sits at -1.9 and the others at 0.9. Several tests
 * launch the splash before the menu, so the country code and music it sets up are in place.
 * Popups, the music switch, analytics lines and screen anchors are checked the same way.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The launch scenes and the menu.</summary>
public class MenuTests : GameTest
{
	static void Locale(string locale) { Environment.SetEnvironmentVariable("GAME_LOCALE", locale); }
	/// <summary>
	/// The package list is comma separated, as the rooted-device case shows.
	/// </summary>
	static void Installed(string packages) { Environment.SetEnvironmentVariable("GAME_PACKAGES", packages); }
	/// <summary>
	/// Reading z tells which panel is in front: -1.9 is in front and 0.9 is behind.
	/// </summary>
	static float Z(string name) { return Find(name).transform.localPosition.z; }

	[Theory]
	[InlineData("es_CO", "CO", "splash_co")]
	[InlineData("es_AR", "AR", "splash_es")]
	[InlineData("id_ID", "ID", "splash_id")]
	[InlineData("en_ZA", "ZA", "splash_3plus")]
	public void SplashKeepsTheCountryFadesItsImageInAndOpensTheIsland(string locale, string country, string image)
	{
		// The part after the underscore is stored as countrycode. Colombia and Indonesia have
		// their own images, Argentina gets the Spanish image, and South Africa gets another one.
		Locale(locale);
		Launch("splash");
		Run("wait 1");
		Assert.Equal(country, PlayerPrefs.GetString("countrycode"));
		// After 1 s the chosen image is at full alpha, and by 1.5 s the island has opened.
		Assert.Equal(image, Find("Plane").renderer.material.mainTexture.name);
		Assert.Equal(1f, Find("Plane").GetComponent<tk2dSprite>().color.a);
		Run("wait 0.5");
		Assert.Equal("island", Engine.loadedScene);
	}

	[Fact]
	public void IntroFadesOverlayAndNameThenOpensTheMenu()
	{
		Launch("island");
		Run("wait 0.6");
		// The filtre overlay is gone by 0.6 s.
		Assert.Null(GameObject.Find("filtre"));
		tk2dSlicedSprite panel = Find("namepanel").GetComponent<tk2dSlicedSprite>();
		// The name panel is transparent at 1.9 s, part way faded in at 3.0 s, and opaque at 4.1 s,
		// when the menu opens.
		Run("wait 1.3");
		Assert.Equal(0f, panel.color.a);
		Run("wait 1.1");
		Assert.InRange(panel.color.a, 0.1f, 0.9f);
		Assert.Equal("island", Engine.loadedScene);
		Run("wait 1.1");
		Assert.Equal(1f, panel.color.a);
		Assert.Equal("basicmenu", Engine.loadedScene);
	}

	[Fact]
	public void ServerAddressIsStoredOnceAndARootedDeviceQuits()
	{
		Launch("basicmenu");
		// The default service address is stored on the first launch, and urlroot adds v1/ to it.
		Assert.Equal("https://api-server.example/api/", PlayerPrefs.GetString("webservice"));
		Assert.Equal("https://api-server.example/api/v1/", button_loginok.urlroot);
		Assert.False(urlscheme.validatescheme("com.oblatra.motherapp"));
		// An address already stored is kept on later launches.
		PlayerPrefs.SetString("webservice", "https://kept.example/api/");
		Installed("com.oblatra.motherapp");
		Launch("basicmenu");
		Assert.Equal("https://kept.example/api/v1/", button_loginok.urlroot);
		// validatescheme is true only once that package is installed.
		Assert.True(urlscheme.validatescheme("com.oblatra.motherapp"));
		Assert.False(Engine.quit);
		// A list holding the second package here makes the menu quit at launch.
		Installed("com.other,com.ramdroid.appquarantine");
		Launch("basicmenu");
		Assert.True(Engine.quit);
	}

	[Theory]
	[InlineData("en_US", "Guest")]
	[InlineData("es_CO", "Invitado (CO)")]
	[InlineData("es_VE", "Invitado (VE)")]
	[InlineData("es_ES", "Invitado")]
	[InlineData("id_ID", "Tamu")]
	public void GuestLabelIsInTheDeviceLanguage(string locale, string guest)
	{
		Locale(locale);
		Launch("splash");
		Launch("basicmenu");
		Run("wait 0.1");
		// Spanish adds the country for Colombia and Venezuela but not for Spain; Indonesian gives
		// Tamu.
		Assert.Equal(guest, Shown("guest"));
		Assert.Equal(guest, Shown("selectedchild"));
	}

	[Fact]
	public void StoredLanguageWinsAndAMissingKeyIsNamed()
	{
		// The stored value 13 wins over the default en_US locale and gives the Indonesian text.
		PlayerPrefs.SetInt("currentlanguage", 13);
		Launch("basicmenu");
		Assert.Equal("Tamu", localization.GetTextWithKey("COMMON_PROFIL_GUEST"));
		// A missing key comes back as an error line that names the key.
		Assert.Equal("Error In Languagefile : NO_SUCH_KEY", localization.GetTextWithKey("NO_SUCH_KEY"));
	}

	[Theory]
	[InlineData("es_CO", "makeamatch_title_ES", "logo_ixtavik")]
	[InlineData("es_VE", "makeamatch_title_ES", "logo_norvodex")]
	[InlineData("es_MX", "makeamatch_title_ES", "logo_oblatra_es")]
	[InlineData("en_PH", "makeamatch_title", "logo_3plus")]
	[InlineData("en_US", "makeamatch_title", "logo_coeurvide")]
	public void TitleAndLogoFollowLanguageAndCountry(string locale, string title, string logo)
	{
		Locale(locale);
		Launch("splash");
		Launch("basicmenu");
		// Spanish locales get the _ES title; the logo follows the country.
		Assert.Equal(title, Find("title").GetComponent<tk2dSprite>().CurrentSpriteName);
		Assert.Equal(logo, Find("stimulearntitle").GetComponent<tk2dSprite>().CurrentSpriteName);
		Assert.Equal("sunny", Find("sunny").GetComponent<tk2dSprite>().CurrentSpriteName);
	}

	static void SaveChildren(params string[] names)
	{
		// The ids are id0, id1 and so on, and the count is stored after the names.
		for (int i = 0; i < names.Length; i++)
			bufferme.SaveKidsNames(names[i], "", "id" + i, i);
		bufferme.SetMaxNrKids(names.Length);
	}

	[Fact]
	public void BarShowsGuestAndLogonWithNoChildren()
	{
		Launch("basicmenu");
		Run("wait 1");
		Assert.NotNull(Find("logon"));
		Assert.Null(Find("logout"));
		// With no children, the bar shows guest at y 0.77 and the register tab. A drag leaves the
		// bar at 0, with nothing to scroll.
		Assert.Equal(0.77f, Find("guest").transform.position.y, 2);
		Assert.NotNull(Find("registertab"));
		Run("drag scrollbgbar -300 0\nwait 1");
		Assert.Equal(0f, Find("scrollbar").transform.localPosition.x);
	}

	[Fact]
	public void BarScrollsSavedChildrenWithinBoundsAndColoursTheSelectedOne()
	{
		SaveChildren("Anna", "Leo", "Mia", "Noah", "Zoe", "Liam");
		bufferme.SetKidName("Leo");
		Launch("basicmenu");
		Run("wait 1.5");
		Assert.Null(Find("logon"));
		Assert.NotNull(Find("logout"));
		Assert.Null(Find("registertab"));
		Assert.Equal("Leo", Shown("Leo"));
		// The selected child's label is green and the others are yellow.
		Assert.Equal("etiquette_verte", HelperOblatraMenu.FindInChildren(Find("Leo"), "Plane").GetComponent<tk2dSlicedSprite>().CurrentSpriteName);
		Assert.Equal("etiquette_jaunef", HelperOblatraMenu.FindInChildren(Find("Anna"), "Plane").GetComponent<tk2dSlicedSprite>().CurrentSpriteName);
		Assert.Equal("Leo", Shown("selectedchild"));

		Transform bar = Find("scrollbar").transform;
		Run("drag scrollbgbar -100 0");
		float dragged = bar.localPosition.x;
		Assert.True(dragged < -0.1f);
		Run("wait 1");
		// The bar keeps moving for a while after the drag is released.
		Assert.True(bar.localPosition.x < dragged, "keeps moving after release");
		Run("drag scrollbgbar -2000 0\nwait 1");
		float leftmost = bar.localPosition.x;
		// The left bound is the total name length (21 letters) × 0.124, which is 2.604, minus 2.8
		// × 1.3 / 2.2, about 1.654, so about -0.95.
		Assert.Equal(-((4 + 3 + 3 + 4 + 3 + 4) * 0.25f * 0.4f * 1.24f - 2.8f * 1.3f / 2.2f), leftmost, 2);
		Run("tap arrowleft\nwait 1");
		// Each arrowleft tap moves the bar back to the right. Five taps bring it to 0, where it
		// stays.
		Assert.True(bar.localPosition.x > leftmost);
		Run("tap arrowleft\nwait 1\ntap arrowleft\nwait 1\ntap arrowleft\nwait 1\ntap arrowleft\nwait 1");
		Assert.Equal(0f, bar.localPosition.x, 3);
	}

	[Fact]
	public void ChoosingAChildOrGuestIsStoredAndMirrored()
	{
		SaveChildren("Anna", "Leo");
		Launch("basicmenu");
		Run("wait 1.5\ntap Leo\nwait 0.5");
		// Choosing Leo stores index 1, the name and id1. Without the companion package installed,
		// endtype is 0 and no getchildlist object appears.
		Assert.Equal(1, showhideselectedchild.selectedchildid);
		Assert.Equal("Leo", bufferme.GetKidName());
		Assert.Equal("id1", bufferme.GetKidId());
		Assert.Equal(0, PlayerPrefs.GetInt("endtype"));
		Assert.False(Find("getchildlist", 1) != null);
		Assert.Equal("Leo", Shown("selectedchild"));
		// The label width is letters × 0.25 × 0.4 × 1100: 330 for Leo, 440 for Anna.
		Assert.Equal(3 * 0.25f * 0.4f * 1100, Find("selectedlabel").GetComponentInChildren<tk2dSlicedSprite>().dimensions.x, 1);

		Installed("com.oblatra.motherapp");
		Launch("basicmenu");
		Run("wait 1.5\ntap Anna\nwait 0.5");
		// With the package installed, choosing a child sets endtype 2 and shows getchildlist;
		// choosing guest sets 1.
		Assert.Equal(2, PlayerPrefs.GetInt("endtype"));
		Assert.NotNull(Find("getchildlist"));
		Assert.Equal("Anna", Shown("selectedchild"));
		Assert.Equal(4 * 0.25f * 0.4f * 1100, Find("selectedlabel").GetComponentInChildren<tk2dSlicedSprite>().dimensions.x, 1);
	}

	[Fact]
	public void GuestChoiceOnAFreshDevice()
	{
		Installed("com.oblatra.motherapp");
		Launch("basicmenu");
		Run("wait 1\ntap guest\nwait 0.5");
		Assert.Equal(1, PlayerPrefs.GetInt("endtype"));
	}

	[Fact]
	public void RegisterPanelComesToTheFrontWithThePageForTheCompanionApp()
	{
		Launch("basicmenu");
		Run("wait 1");
		Assert.NotNull(Find("page_download"));
		Assert.Null(Find("page_open"));
		Run("tap registertab\nwait 1");
		// The register tab brings its panel to the front, raises it to y 1.37 and hides the play
		// button.
		Assert.Equal(-1.9f, Z("registernode"));
		Assert.Equal(0.9f, Z("selectionnode"));
		Assert.Equal(0.9f, Z("tutorialnode"));
		Assert.Equal(1.37f, Find("registernode").transform.localPosition.y, 1);
		Assert.Null(Find("PLAYSPRITE"));

		Installed("com.oblatra.stimulearn");
		// Pause and resume make the menu check again which packages are installed, so the register
		// page switches from download to open.
		Run("pause\nresume");
		Assert.Null(Find("page_download"));
		Assert.NotNull(Find("page_open"));
		Run("tap openmotherapp\nwait 0.5");
		Assert.Contains("open cyvalia.01://", output.ToString());

		Run("tap quittab\nwait 1");
		// The quit tab sends the register panel back, lowers it to 0.47 and shows play again.
		Assert.Equal(0.9f, Z("registernode"));
		Assert.Equal(-1.9f, Z("selectionnode"));
		Assert.Equal(0.47f, Find("registernode").transform.localPosition.y, 2);
		Assert.NotNull(Find("PLAYSPRITE"));
	}

	[Fact]
	public void AboutPanelSwitchesTabsAndScrollsItsPagesWithinBounds()
	{
		Launch("basicmenu");
		Run("wait 1");
		float sunnyY = Find("Sunny_root").transform.localPosition.y;
		Run("tap tutorialtab\nwait 1");
		Assert.Equal(-1.9f, Z("tutorialnode"));
		Assert.Equal(0.9f, Z("selectionnode"));
		// The about tab lowers Sunny_root by more than 2.
		Assert.True(Find("Sunny_root").transform.localPosition.y < sunnyY - 2);
		Assert.NotNull(Find("cyvalia"));

		Transform page = Find("scrollingpage").transform;
		Run("drag cyvalia 0 200");
		float dragged = page.localPosition.y;
		Assert.True(dragged > 0.4f);
		Run("wait 0.5");
		// The page keeps moving up after the drag ends.
		Assert.True(page.localPosition.y > dragged, "momentum");
		Run("drag cyvalia 0 -2000\nwait 0.5");
		// Dragging down past the top stops the page at 0.
		Assert.Equal(0f, page.localPosition.y);

		Run("tap 02_tab_guide");
		Assert.Null(Find("cyvalia"));
		Assert.NotNull(Find("thegame"));
		Run("drag thegame 0 2000\nwait 0.5");
		// On the guide page, a long upward drag stops at 0.5.
		Assert.Equal(0.5f, Find("scrollingpage").transform.localPosition.y);
		Run("tap 03_tab_tutorial");
		Assert.NotNull(Find("tuto_makeamatch"));
		Assert.Null(Find("thegame"));

		Run("tap quittab\nwait 1");
		Assert.Equal(0.9f, Z("tutorialnode"));
		Assert.Equal(-1.9f, Z("selectionnode"));
		Assert.Equal(sunnyY, Find("Sunny_root").transform.localPosition.y, 2);
	}

	[Fact]
	public void ButtonsAndTabsWaitWhileAPopupIsOpen()
	{
		Launch("basicmenu");
		Run("wait 1");
		popupmessage.ErrorNetwork();
		// While the message is open, these taps do nothing.
		Run("tap registertab\ntap tutorialtab\ntap PLAYSPRITE\ntap logon\nwait 1");
		Assert.Equal(-1.9f, Z("selectionnode"));
		Assert.Equal("basicmenu", Engine.loadedScene);
		Assert.Null(Find("login"));
		// Closing a network error opens the login popup, which still holds back play until it too
		// is closed.
		Run("tap closemessage\nwait 0.5\ntap PLAYSPRITE\nwait 0.5");
		Assert.Equal("basicmenu", Engine.loadedScene);
		Run("tap closelogin\nwait 0.5\ntap PLAYSPRITE\nwait 0.5");
		Assert.Contains("scene loading", output.ToString());
	}

	[Fact]
	public void BackKeyOnTheMenuQuits()
	{
		Launch("basicmenu");
		Run("wait 0.5");
		Assert.False(Engine.quit);
		Run("key back");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void MusicSwitchIsKeptAcrossLaunches()
	{
		LaunchToMenu();
		AudioSource music = GameObject.Find("BGM").audio;
		Assert.True(music.isPlaying);
		Run("tap musicbutton\nwait 0.5");
		Assert.False(music.isPlaying);
		Assert.NotNull(Find("icon_music_off"));

		LaunchToMenu();
		music = GameObject.Find("BGM").audio;
		Assert.False(music.isPlaying);
		Assert.NotNull(Find("icon_music_off"));
		Run("tap musicbutton\nwait 0.5");
		Assert.True(music.isPlaying);
		Assert.Null(Find("icon_music_off"));
		// Turning the music back on removes the musiconoff key. While it is off, the setting
		// survives a new launch.
		Assert.False(PlayerPrefs.HasKey("musiconoff"));
	}

	[Fact]
	public void MusicFadesOverTime()
	{
		Launch("splash");
		AudioSource music = GameObject.Find("BGM").audio;
		BGM.FadeOut(1f);
		Run("wait 0.5");
		Assert.InRange(music.volume, 0.05f, 0.95f);
		Run("wait 0.6");
		Assert.Equal(0f, music.volume);
		BGM.FadeIn(1f);
		Run("wait 1.1");
		// Fading in ends at 0.7, but resuming after a pause ends at 1.
		Assert.Equal(0.7f, music.volume, 3);
		Assert.True(music.isPlaying);
		BGM.Pause();
		Run("wait 0.1");
		Assert.Equal(0f, music.volume);
		BGM.Resume();
		Run("wait 1.1");
		Assert.Equal(1f, music.volume);
	}

	[Fact]
	public void PlayOpensItsSceneUnlessItIsTest()
	{
		Launch("basicmenu");
		Find("PLAYSPRITE").GetComponent<button_play>().SceneToStart = "test";
		Run("wait 1\ntap PLAYSPRITE\nwait 1");
		// With SceneToStart set to test, play stays on the menu and sends no analytics.
		Assert.Equal("basicmenu", Engine.loadedScene);
		Assert.DoesNotContain("play-game", output.ToString());
		Find("PLAYSPRITE").GetComponent<button_play>().SceneToStart = "loading";
		Run("tap PLAYSPRITE\nwait 0.4");
		// A play that starts a scene sends an event to one tracker and dimension 12 to the other.
		Assert.Contains("analytics YOUR_ANDROID_TRACKING_ID event comp tap play-game 0", output.ToString());
		Assert.Contains("analytics YOUR_UNIVERSAL_TRACKING_ID dimension 12 Forgotten Castle", output.ToString());
		Assert.Contains("scene loading", output.ToString());
	}

	[Fact]
	public void AnalyticsReachBothTrackers()
	{
		Launch("splash");
		string log = output.ToString();
		foreach (string tracker in new[] { "YOUR_UNIVERSAL_TRACKING_ID", "YOUR_ANDROID_TRACKING_ID" })
		{
			Assert.Contains("analytics " + tracker + " dimension 5 Multicountry-Forgotten Castle", log);
			Assert.Contains("analytics " + tracker + " view LOADING", log);
		}
		Assert.Contains("dimension 9", log);
		// The splash sends dimension 5 and the LOADING view to both trackers, with dimension 9
		// sent before the view.
		Assert.True(log.IndexOf("dimension 9") < log.IndexOf("view LOADING"));
		EasyAnalyticsExample.GAUponLogin("m1");
		Assert.Contains("analytics YOUR_ANDROID_TRACKING_ID dimension 11 m1", output.ToString());
	}

	[Fact]
	public void AnchorsFollowTheScreenEdges()
	{
		Launch("basicmenu");
		Run("screen 1600 800\nwait 0.1");
		// At 1600 by 800, these are the anchors' world positions; NC sits 0.2 below N.
		Assert.Equal("(0.00, 1.00, 0.00)", Find("anchorN").transform.position.ToString());
		Assert.Equal("(0.00, 0.80, 0.00)", Find("anchorNC").transform.position.ToString());
		Assert.Equal("(2.00, 1.00, 0.00)", Find("anchorNW").transform.position.ToString());
	}

	[Fact]
	public void MessagesShowTheirTextsAndCloseByErrorType()
	{
		Launch("basicmenu");
		Run("wait 0.5");
		popupmessage.ErrorLogin401();
		// Error types 1 and 2 close back to the login popup. Type 3 closes to the forgotton panel,
		// whose close returns to login. Type 4 closes every popup.
		Assert.Equal(1, popupmessage.errortype);
		Assert.Equal("Wrong password", Text("MessageTitle"));
		popupmessage.ErrorNetwork();
		Assert.Equal(2, popupmessage.errortype);
		Assert.Equal("No network", Text("MessageTitle"));
		Run("tap closemessage\nwait 0.5");
		Assert.Null(Find("popupmessage"));
		Assert.NotNull(Find("login"));
		Assert.Null(Find("forgotton"));
		Run("tap closelogin\nwait 0.5");
		Assert.Null(Find("popuplogin"));

		popupmessage.ErrorInvalidEmail();
		Assert.Equal(3, popupmessage.errortype);
		Assert.Equal("Please check your username | and password.", Text("MessageBody").Replace("\n", " | "));
		Run("tap closemessage\nwait 0.5");
		Assert.NotNull(Find("forgotton"));
		Assert.Null(Find("login"));
		Run("tap closelogin\nwait 0.5");
		Assert.NotNull(Find("login"));
		Run("tap closelogin\nwait 0.5");
		Assert.Null(Find("popuplogin"));

		popupmessage.GoodPasswordDemandSent();
		Assert.Equal(4, popupmessage.errortype);
		Assert.Equal("Email sent", Text("MessageTitle"));
		Run("tap closemessage\nwait 0.5");
		Assert.Null(Find("popupmessage"));
		Assert.Null(Find("popuplogin"));
		popupmessage.ErrorLogin();
		Assert.Equal("Login failed", Text("MessageTitle"));
	}
}
