// The Menu scene, built in code from the game's classes (see ../shared/DESIGN.md, "The scenes").
using UnityEngine;
using static Build;

public static partial class Scenes
{
	/// <summary>
	/// Builds the Menu scene: the splash with its logo animation, the background tiles and cubes,
	/// the main panel and four inactive panels that it opens and that lead back to it.
	/// </summary>
	public static void Menu()
	{
		var common = Scene();
		var menuSplash = common.ui.AddComponent<MenuSplash>();

		// The music object starts inactive, so AudioController.Awake's PlayMusic is silent.
		var music = common.audio.musicSource.gameObject;
		music.name = "MenuMusic";
		music.SetActive(false);
		// MusicScaler is given the same AudioSource as the AudioController.
		music.AddComponent<MusicScaler>().music = common.audio.musicSource;

		var background = Obj("Background", null, 0f, 0f, 5f);
		// A 4×2 grid: x = 4·(i%4) - 6 gives -6, -2, 2, 6 and y = 4·(i/4) - 2 gives -2 and 2. At z
		// 5 the grid is the farthest layer from the camera.
		for (int i = 0; i < 8; i++)
		{
			var tile = Sprite("BgTile" + i, background, "Tile", 4 * (i % 4) - 6, 4 * (i / 4) - 2);
			tile.gameObject.AddComponent<BackgroundTile>().shadowSprite = Sprite("Shadow", tile.gameObject, "TileShadow", 0f, -0.2f, 0.1f);
		}
		var cubes = Obj("Cubes", null, 0f, 0f, 4f);
		for (int i = 0; i < 4; i++)
		{
			// Cube i sits at x = 3i - 4.5 and y = 2i - 4, so i=0 is at (-4.5, -4) and i=3 at (4.5,
			// 2), a diagonal in front of the tiles at z 4.
			var cube = Obj("Cube" + i, cubes, 3 * i - 4.5f, 2 * i - 4);
			cube.AddComponent<CubeMover>().minMaxSize = new Vector2(0.5f, 1.5f);
			cube.AddComponent<Rotate>();
		}

		var splash = Obj("Splash", common.ui);
		Sprite("Logo", splash, "Logo");
		var splashInterface = splash.AddComponent<SplashInterface>();
		// A two-second clip: PlayAudio fires at 0 with the SplashIntro sound's index, and
		// FinishedAnimation fires at 2.
		var clip = new AnimationClip { name = "Splash", length = 2f };
		clip.events.Add(new AnimationEvent { time = 0f, functionName = "PlayAudio", intParameter = (int)AudioController.SoundNames.SplashIntro, hasParameter = true });
		clip.events.Add(new AnimationEvent { time = 2f, functionName = "FinishedAnimation" });
		splash.AddComponent<Animation>().clip = clip;

		// Every panel starts inactive and only Splash is active at load.
		var main = Obj("MainPanel", common.ui, active: false);
		var mainMenu = Obj("MainMenu", main, 0f, 3.5f).AddComponent<MainMenu>();
		mainMenu.scoreText = Label("Score", mainMenu.gameObject, "");
		mainMenu.cheatEnabledText = Label("Cheat", mainMenu.gameObject, "CHEATS ENABLED", 0f, -0.5f);
		mainMenu.cheatEnabledText.gameObject.SetActive(false);

		var levelSelect = Obj("LevelSelect", common.ui, active: false);
		var custom = Obj("CustomLevels", common.ui, active: false);
		var extras = Obj("ExtrasPanel", common.ui, active: false);
		var settings = Obj("SettingsPanel", common.ui, active: false);

		// The colour IDs cycle 0, 1, 2, 3 down the column, then 0 and 1 on the Extras and Settings
		// row.
		Button("Arcade", main, 0f, 2f, true, 0).gameObject.AddComponent<ButtonLoadScene>().sceneName = "Arcade";
		Opens(Button("Puzzle", main, 0f, 1f, true, 1), levelSelect, main);
		Opens(Button("Custom", main, 0f, 0f, true, 2), custom, main);
		Button("Editor", main, 0f, -1f, true, 3).gameObject.AddComponent<ButtonLoadScene>().sceneName = "LevelEditor";
		Opens(Button("Extras", main, -1.5f, -2f, true, 0), extras, main);
		Opens(Button("Settings", main, 1.5f, -2f, true, 1), settings, main);
		Button("Website", main, 0f, -3f, true, 2).gameObject.AddComponent<ButtonOpenURL>().url = "https://example.com/colour-game";

		// The chained assignments give MenuSplash and SplashInterface the same main panel, splash
		// and music object.
		menuSplash.mainMenu = splashInterface.mainMenu = main;
		menuSplash.splashMenu = splashInterface.splashMenu = splash;
		menuSplash.musicObject = splashInterface.musicObject = music;

		// Both panels get a Home button that reopens main and closes the panel itself.
		LevelSelectPanel(levelSelect, main);
		CustomLevelsPanel(custom, main);

		// Extras: ExtrasMenu wakes before the panel's Home button, so Home follows palette changes.
		var extrasMenu = Obj("ExtrasMenu", extras).AddComponent<ExtrasMenu>();
		extrasMenu.starAmount = Label("Stars", extrasMenu.gameObject, "", 0f, 3.5f);
		var scroll = Obj("Scroll", extrasMenu.gameObject);
		extrasMenu.scrollArea = scroll.AddComponent<tk2dUIScrollableArea>();
		extrasMenu.scrollArea.contentContainer = Obj("Content", scroll);
		extrasMenu.scrollContent = extrasMenu.scrollArea.contentContainer.transform;
		Opens(Button("Home", extras, 0f, -4f, true, 0), main, extras);

		// The three settings labels are gathered so ButtonNightMode receives them together.
		var labels = new[] { Mesh("Title", settings, "SETTINGS", 0f, 3.5f), Mesh("MusicLabel", settings, "MUSIC", -3f, 2f), Mesh("SoundLabel", settings, "SOUND", -3f, 0.5f) };
		var musicToggle = Button("Music", settings, 1f, 2f).gameObject.AddComponent<ButtonMusicToggle>();
		musicToggle.toggleButton = Sprite("Knob", musicToggle.gameObject, "Knob").transform;
		musicToggle.toggleButtonText = Label("State", musicToggle.gameObject, "", 0f, 0f, -0.2f);
		var soundToggle = Button("Sound", settings, 1f, 0.5f).gameObject.AddComponent<ButtonSFXToggle>();
		soundToggle.toggleButton = Sprite("Knob", soundToggle.gameObject, "Knob").transform;
		soundToggle.toggleButtonText = Label("State", soundToggle.gameObject, "", 0f, 0f, -0.2f);
		var night = Button("Night", settings, 0f, -1f).gameObject;
		// Night gets a text mesh but no text is set here.
		night.AddComponent<tk2dTextMesh>();
		night.AddComponent<ButtonNightMode>().nightModeText = labels;
		Opens(Button("Home", settings, 0f, -4f, true, 0), main, settings);
	}
}
