// Builds each scene's objects in code, as the engine's scene files would, with the scripts on
// them and their Inspector values. The art is blank: sprite collections of named placeholder
// definitions. Layout: an orthographic camera of size 1 at z -10, so on a 1280x800 screen x runs
// from -1.6 to 1.6 and y from -1 to 1; colliders that a tap must tell apart do not overlap.
using UnityEngine;

namespace Host
{
	public static class Scenes
	{
		/// <summary>
		/// The collection that Sprite falls back to when none is given, so every sprite name used
		/// below without a collection must be in this list.
		/// </summary>
		static readonly tk2dSpriteCollectionData menuSprites = new tk2dSpriteCollectionData("blank",
			"makeamatch_title", "makeamatch_title_ES", "sunny", "sunny_mrskylab", "logo_ixtavik", "logo_norvodex",
			"logo_oblatra_es", "logo_3plus", "logo_coeurvide", "etiquette_jaunef", "etiquette_verte");

		/// <summary>
		/// Twelve card faces: Board gives every card picture the first of them, and Game hands the
		/// whole collection to LoadMemory as mCardsModels.
		/// </summary>
		static readonly tk2dSpriteCollectionData cardSprites = new tk2dSpriteCollectionData("animal00", "animal01",
			"animal02", "animal03", "animal04", "animal05", "animal06", "animal07", "animal08", "animal09", "animal10", "animal11");

		/// <summary>The scenes in the order the game's build lists them.</summary>
		public static void Register()
		{
			// Launch calls Register on every launch, so once any scene is registered the list is
			// left as it is rather than added to again.
			if (Engine.sceneNames.Count > 0)
				return;
			Engine.RegisterScene("splash", Splash);
			Engine.RegisterScene("island", Island);
			Engine.RegisterScene("basicmenu", BasicMenu);
			// Both loading scenes are built alike, a camera and one object named loader, and
			// differ only in the script put on it.
			Engine.RegisterScene("loading", () => Loader<loading>());
			// mainmenu and home share one builder, so both load the same level-choice screen.
			Engine.RegisterScene("mainmenu", LevelChoice);
			Engine.RegisterScene("home", LevelChoice);
			Engine.RegisterScene("game", Game);
			Engine.RegisterScene("loadingback", () => Loader<loadingback>());
			Engine.RegisterScene("tk2ddemo", Tk2dDemo);
		}

		/// <summary>
		/// The parent is set before the local position and scale, so x, y, z and sx, sy are taken
		/// relative to the parent, and the z scale is always 1. For example, Make("b", p, 0.5f)
		/// with p unscaled at (1, 0, 0) ends up at world x 1.5.
		/// </summary>
		static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, float sx = 1, float sy = 1)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
				go.transform.parent = parent.transform;
			go.transform.localPosition = new Vector3(x, y, z);
			go.transform.localScale = new Vector3(sx, sy, 1);
			return go;
		}

		/// <summary>
		/// A Make object with a BoxCollider, which Commands.ScreenPoint aims a tap at and which the
		/// buttons' raycasts hit.
		/// </summary>
		static GameObject Box(string name, GameObject parent, float x, float y, float sx, float sy)
		{
			GameObject go = Make(name, parent, x, y, 0, sx, sy);
			go.AddComponent<BoxCollider>();
			return go;
		}

		/// <summary>
		/// The sprite id is looked up by name in the collection chosen here, so the collection has
		/// to be set before the lookup.
		/// </summary>
		static T Sprite<T>(GameObject go, string spriteName, tk2dSpriteCollectionData collection = null) where T : tk2dBaseSprite, new()
		{
			T sprite = go.AddComponent<T>();
			sprite.Collection = collection ?? menuSprites;
			sprite.spriteId = sprite.GetSpriteIdByName(spriteName);
			return sprite;
		}

		/// <summary>
		/// Commit is called after the text is set, as tk2d needs for a text change to take effect.
		/// </summary>
		static tk2dTextMesh Text(GameObject go, string text)
		{
			tk2dTextMesh mesh = go.AddComponent<tk2dTextMesh>();
			mesh.text = text;
			mesh.Commit();
			return mesh;
		}

		/// <summary>
		/// The name has to stay "Main Camera", because Commands.ScreenPoint and scripts such as
		/// button_logon find the camera by it. At z -10, objects with a lower z sit nearer the
		/// camera.
		/// </summary>
		static Camera MainCamera()
		{
			return Make("Main Camera", null, 0, 0, -10).AddComponent<Camera>();
		}

		/// <summary>
		/// A looping music source under BGM, the analytics and splash-loader scripts, and a blank
		/// 3.2 by 2 plane that fills the view.
		/// </summary>
		static void Splash()
		{
			MainCamera();
			GameObject music = Make("BGM");
			AudioSource source = music.AddComponent<AudioSource>();
			source.clip = new AudioClip { name = "music" };
			source.loop = true;
			music.AddComponent<BGM>();
			Make("analytics").AddComponent<EasyAnalyticsExample>();
			Make("splashloader").AddComponent<chargeSplash>();
			GameObject plane = Make("Plane", null, 0, 0, 0, 3.2f, 2f);
			Sprite<tk2dSprite>(plane, "blank");
			plane.AddComponent<Renderer>();
		}

		/// <summary>
		/// A full-screen filtre one unit nearer the camera with a white fade-out, an intro
		/// animation that checkendofanimation watches, and a name panel whose sprite and text both
		/// start at alpha 0 for fadenamein to bring in.
		/// </summary>
		static void Island()
		{
			MainCamera();
			GameObject filtre = Make("filtre", null, 0, 0, -1, 3.2f, 2f);
			Sprite<tk2dSprite>(filtre, "blank");
			filtre.AddComponent<whitefadeout>();
			Animation intro = Make("intro").AddComponent<Animation>();
			intro.clips["intro"] = 4f;
			intro.Play("intro");
			intro.gameObject.AddComponent<checkendofanimation>();
			GameObject panel = Make("namepanel", null, 0, -0.6f);
			Sprite<tk2dSlicedSprite>(panel, "blank").color = new Color(1, 1, 1, 0);
			panel.AddComponent<fadenamein>();
			Text(Make("paneltext", panel), "Make a Match").color = new Color(0, 0, 0, 0);
		}

		static void BasicMenu()
		{
			MainCamera();
			GameObject menu = Make("menu");
			menu.AddComponent<urlscheme>();
			menu.AddComponent<localization>();
			menu.AddComponent<bufferme>();
			menu.AddComponent<launchsequence>();

			// The chosen child's name and its green label sit at y -0.3, left of the getchildlist
			// button at the same height.
			GameObject selected = Make("selectedchild", null, -0.8f, -0.3f, -1);
			Text(Make("TextMesh", selected, 0, 0, 0, 0.4f, 0.1f), "");
			GameObject selectedLabel = Make("selectedlabel", selected);
			selectedLabel.AddComponent<showhideselectedchild>();
			Sprite<tk2dSlicedSprite>(Make("Plane", selectedLabel, 0, 0, 0.1f), "etiquette_verte");
			Box("getchildlist", null, 0.8f, -0.3f, 0.2f, 0.2f).AddComponent<getchildlist>();

			// The node sits at y 0.47, so its boxes at local y 0.3 end up at world y 0.77. The
			// arrows at x ±1.5 lie within the bar's 3.2 width.
			GameObject selection = Make("selectionnode", null, 0, 0.47f, -1.9f);
			Make("selectbar", selection).AddComponent<controlselectbar>();
			Box("scrollbgbar", selection, 0, 0.3f, 3.2f, 0.3f);
			Box("arrowleft", selection, -1.5f, 0.3f, 0.1f, 0.2f);
			Box("arrowright", selection, 1.5f, 0.3f, 0.1f, 0.2f);
			// logon and logout take the same place and size at the bar's left end. button_logon
			// ignores any release while either popup is open.
			GameObject logon = Box("logon", selection, -1.33f, 0.3f, 0.2f, 0.2f);
			Sprite<tk2dSprite>(logon, "blank");
			logon.AddComponent<button_logon>();
			GameObject logout = Box("logout", selection, -1.33f, 0.3f, 0.2f, 0.2f);
			Sprite<tk2dSprite>(logout, "blank");
			logout.AddComponent<button_logout>();
			GameObject scrollbar = Make("scrollbar", selection);
			scrollbar.AddComponent<controlscrollbar>();
			GameObject dynamic = Make("dynamic", scrollbar, 0, 0.3f);
			Text(Make("TextMesh", dynamic, 0, 0, -0.1f, 0.4f, 0.1f), "");
			Sprite<tk2dSlicedSprite>(Make("Plane", dynamic, 0, 0, 0, 0.4f, 0.15f), "etiquette_jaunef").gameObject.AddComponent<button_selectchild>();
			GameObject guest = Make("guest", scrollbar, 0, 0.3f);
			// guest's text gets its words from the COMMON_PROFIL_GUEST key through setloctext, and
			// it sits at the same spot as dynamic.
			Text(Make("TextMesh", guest, 0, 0, -0.1f, 0.4f, 0.1f), "").gameObject.AddComponent<setloctext>().m_key = "COMMON_PROFIL_GUEST";
			GameObject guestPlane = Box("Plane", guest, 0, 0, 0.4f, 0.15f);
			Sprite<tk2dSlicedSprite>(guestPlane, "etiquette_jaunef");
			guestPlane.AddComponent<button_selectchild>();

			// The panels' contents sit below the screen until their tab slides the node up by 0.9.
			GameObject register = Make("registernode", null, 0, 0.47f, 0.9f);
			// The tab's local y of -0.9 puts it at world y 0.47 - 0.9 = -0.43, at x 1.3. quittab
			// is a child at scale 1, so it takes exactly the tab's place.
			GameObject registerTab = Box("registertab", register, 1.3f, -0.9f, 0.25f, 0.25f);
			registerTab.AddComponent<controlregisterbar>();
			Box("quittab", registerTab, 0, 0, 1, 1);
			// Both pages sit at local y -1.9, which is world y 0.47 - 1.9 = -1.43, below the
			// screen's bottom edge at -1.
			Make("page_download", register, 0, -1.9f);
			GameObject openApp = Box("openmotherapp", Make("page_open", register, 0, -1.9f), 0, 0, 0.3f, 0.2f);
			Sprite<tk2dSprite>(openApp, "blank");
			openApp.AddComponent<button_openmotherapp>();

			GameObject tutorial = Make("tutorialnode", null, 0, 0.47f, 0.9f);
			GameObject tutorialTab = Box("tutorialtab", tutorial, -1.3f, -0.9f, 0.25f, 0.25f);
			tutorialTab.AddComponent<controltutorialbar>();
			Box("quittab", tutorialTab, 0, 0, 1, 1);
			GameObject pages = Make("aboutpages", tutorial, 0, -1.9f);
			pages.AddComponent<tutorialpage>();
			// The three tabs are 0.4 wide and 0.6 apart, which leaves 0.2 between neighbours.
			Make("tab_select", Box("01_tab_cyvalia", pages, -0.6f, 0, 0.4f, 0.15f));
			Make("tab_select", Box("02_tab_guide", pages, 0, 0, 0.4f, 0.15f));
			Make("tab_select", Box("03_tab_tutorial", pages, 0.6f, 0, 0.4f, 0.15f));
			GameObject tuto = Make("tuto_makeamatch", pages);
			for (int i = 1; i <= 2; i++)
			{
				// Each page sits 3.2, one screen width, right of the one before: page01 is at x 0
				// and page02 at 3.2, beyond the right edge at 1.6.
				GameObject page = Make("makeamatch_page0" + i, tuto, 3.2f * (i - 1), 0.5f);
				Make("placeme", page);
				Make("bottom", page, 0, -0.5f);
			}
			Make("scrollingpage", Make("cyvalia", pages, 0, 0.5f));
			Make("scrollingpage", Make("thegame", pages, 0, 0.5f));

			GameObject sunny = Make("sunny", Make("Sunny_root", null, -1f, 0.2877047f));
			Sprite<tk2dSprite>(sunny, "blank");
			sunny.AddComponent<localizemascotte>();
			foreach (string name in new[] { "title", "stimulearntitle" })
			{
				GameObject title = Make(name, null, name == "title" ? 0 : 1f, 0.45f);
				Sprite<tk2dSprite>(title, "blank");
				title.AddComponent<localizemascotte>();
			}
			// The play button's SceneToStart names the loading scene.
			GameObject play = Box("PLAYSPRITE", null, 0, 0, 0.5f, 0.3f);
			Sprite<tk2dSprite>(play, "blank");
			play.AddComponent<button_play>().SceneToStart = "loading";
			GameObject musicButton = Box("musicbutton", null, 1.45f, -0.85f, 0.2f, 0.2f);
			Sprite<tk2dSprite>(musicButton, "blank");
			Make("icon_music_off", musicButton);
			musicButton.AddComponent<button_musiconoff>();

			// Both popups sit nearer the camera than the menu, at z -5 and -6. Their close boxes
			// are at y 0.75 and -0.75, so they do not overlap.
			GameObject popupLogin = Make("popuplogin", null, 0, 0, -5);
			popupLogin.AddComponent<popuplogin>();
			Box("closelogin", popupLogin, 1.0f, 0.75f, 0.15f, 0.15f).AddComponent<button_quitpopup>();
			GameObject login = Make("login", popupLogin);
			// The username and password boxes are 0.2 high and 0.3 apart, which leaves 0.1 between
			// them. Each text sits 0.1 nearer the camera than its box.
			Box("usernamebg", login, 0, 0.35f, 1.2f, 0.2f);
			Text(Make("username", login, 0, 0.35f, -0.1f), "");
			Box("passwordbg", login, 0, 0.05f, 1.2f, 0.2f);
			Text(Make("password", login, 0, 0.05f, -0.1f), "");
			GameObject loginOk = Box("loginok", login, 0, -0.35f, 0.4f, 0.2f);
			Sprite<tk2dSprite>(loginOk, "blank");
			loginOk.AddComponent<button_loginok>();
			GameObject forgotton = Make("forgotton", popupLogin);
			Box("emailbg", forgotton, 0, 0.35f, 1.2f, 0.2f);
			Text(Make("emailname", forgotton, 0, 0.35f, -0.1f), "");

			GameObject popupMessage = Make("popupmessage", null, 0, 0, -6);
			popupMessage.AddComponent<popupmessage>();
			Text(Make("MessageTitle", popupMessage, 0, 0.4f), "");
			Text(Make("MessageBody", popupMessage), "");
			Box("closemessage", popupMessage, 1.0f, -0.75f, 0.15f, 0.15f).AddComponent<button_quitpopup>();

			Make("anchorN").AddComponent<AdaptN>().mPosition = 0.5f;
			Make("anchorNC").AddComponent<AdaptNC>().mPosition = 0.9f;
			Make("anchorNW").AddComponent<nidomenuadaptNW>();
		}

		static void Loader<T>() where T : MonoBehaviour, new()
		{
			MainCamera();
			Make("loader").AddComponent<T>();
		}

		/// <summary>
		/// Three banners, each holding a 0.6-square mode button and a banner_close animation, plus
		/// a back box at the top left. The buttons and the camera are then handed to
		/// LevelSelection.
		/// </summary>
		static void LevelChoice()
		{
			Camera camera = MainCamera();
			Make("title", null, 0, 0.75f);
			LevelSelection selection = Make("levelselection").AddComponent<LevelSelection>();
			string[] modes = { "easy", "medium", "hard" };
			string[] sides = { "l", "m", "r" };
			GameObject[] buttons = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				// i - 1 maps 0, 1 and 2 to x -1, 0 and 1, so easy is on the left and hard on the
				// right, with 0.4 between the 0.6-wide buttons.
				GameObject banner = Make("banner_" + sides[i], null, i - 1f, 0);
				banner.AddComponent<Animation>().clips["banner_close_" + sides[i]] = 0.5f;
				buttons[i] = Box(modes[i], banner, 0, 0, 0.6f, 0.6f);
			}
			selection.easy = buttons[0];
			selection.medium = buttons[1];
			selection.hard = buttons[2];
			selection.mBtnBack = Box("back", null, -1.4f, 0.8f, 0.2f, 0.2f);
			selection.mCam = camera;
		}

		/// <summary>A board of inactive cards, each with its picture, spaced so that none overlap at full size.</summary>
		static GameObject Board(string name, int columns, int rows, float scale, float spacing)
		{
			// The board is made inactive and scaled as a whole. Each card's offset is divided by
			// scale, so cards stand spacing apart in world units. For mediumboard (4 columns,
			// scale 0.5, spacing 0.6), column 0 gets local x (0 - 1.5) * 0.6 / 0.5 = -1.8, which
			// is world -0.9, and the columns fall at -0.9, -0.3, 0.3 and 0.9.
			GameObject board = Make(name, null, 0, -0.1f, 0, scale, scale);
			board.SetActive(false);
			for (int row = 0; row < rows; row++)
				for (int column = 0; column < columns; column++)
				{
					// Rows count down from the top. On hardboard (4 rows, spacing 0.4), row 0
					// lands at world y 0.6 - 0.1 = 0.5 and row 3 at -0.7, once the board's own y
					// of -0.1 is counted.
					GameObject card = Box("card", board, (column - (columns - 1) / 2f) * spacing / scale, ((rows - 1) / 2f - row) * spacing / scale, 0, 0);
					GameObject animal = Make("animal", card, 0, 0, -0.01f);
					Sprite<tk2dSprite>(animal, "animal00", cardSprites);
					animal.AddComponent<Renderer>();
				}
			return board;
		}

		/// <summary>
		/// The mode, score and timer texts along the top, the three boards for LoadMemory, the +20
		/// and -5 markers, and the winner window, which EOGPopup turns on once EOGDisplay is set.
		/// </summary>
		static void Game()
		{
			Camera camera = MainCamera();
			Box("btn_back", null, -1.5f, 0.9f, 0.15f, 0.15f);
			Text(Make("modejeu", null, -0.5f, 0.9f), "");
			Text(Make("score", null, 0.5f, 0.9f), "00 pts");
			Text(Make("timer", null, 1.2f, 0.9f), "00:00").gameObject.AddComponent<CountDown>();
			LoadMemory memory = Make("memory").AddComponent<LoadMemory>();
			memory.mEasyGame = Board("easyboard", 3, 2, 1f, 1f);
			memory.mMediumGame = Board("mediumboard", 4, 3, 0.5f, 0.6f);
			memory.mHardGame = Board("hardboard", 6, 4, 0.5f, 0.4f);
			memory.mCardsModels = cardSprites;
			memory.mCamera = camera;
			// The markers start inactive and at zero scale, at z -2, nearer the camera than the
			// boards.
			memory.mPointsGood = Make("pointsgood", null, 0, 0, -2, 0, 0);
			Text(memory.mPointsGood, "+20");
			memory.mPointsGood.SetActive(false);
			memory.mPointsWrong = Make("pointswrong", null, 0, 0, -2, 0, 0);
			Text(memory.mPointsWrong, "-5");
			memory.mPointsWrong.SetActive(false);
			Make("eog").AddComponent<EOGPopup>();
			// The winner window covers the whole view at z -3, in front of the boards and the
			// markers.
			GameObject winner = Make("winner", null, 0, 0, -3, 3.2f, 2f);
			winner.AddComponent<Renderer>();
			winner.AddComponent<WinnerWindow>();
			Text(Make("WinnerText", winner), "Well done!");
		}

		static void Tk2dDemo()
		{
			MainCamera();
			GameObject demo = Make("demobutton");
			demo.AddComponent<tk2dDemoButtonController>();
			demo.AddComponent<tk2dDemoReloadController>();
		}
	}
}
