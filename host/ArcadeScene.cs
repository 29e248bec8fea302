// The Arcade scene, built in code from the game's classes (see ../shared/DESIGN.md, "The scenes").
using UnityEngine;
using static Build;

public static partial class Scenes
{
	/// <summary>
	/// Builds the Arcade scene by wiring ArcadeGameController, the flash, the tutorial and the
	/// finish screen to the cameras, UI root and audio that Scene() returns. It only creates and
	/// links objects and returns nothing.
	/// </summary>
	public static void Arcade()
	{
		var common = Scene();
		// ScreenShake goes on the camera rig, the parent of both cameras, and only the finish
		// screen is given it below.
		var shake = common.rig.AddComponent<ScreenShake>();

		// The game screen: the tiles (rows are added by ArcadeGameController.Start), the countdown and the game UI.
		var game = Obj("ArcadeGameController").AddComponent<ArcadeGameController>();
		game.mainCamera = common.main;
		game.blurCamera = common.blur;
		game.uiScreen = Obj("GameScreen", common.ui);
		var tiles = Obj("Tiles", game.uiScreen);
		// Tiles is scaled to 0.6 in x and y, so the centre tile and every row placed under
		// uiParent take that scale.
		tiles.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
		game.uiParent = tiles.transform;
		var centre = Prefabs.ColourTile();
		centre.name = "CentreTile";
		centre.transform.parent = tiles.transform;
		game.middleTile = centre.GetComponent<ColourTile>();
		game.introUIObject = Obj("Intro", game.uiScreen);
		game.introTimeText = Label("IntroTime", game.introUIObject, "3");
		// Three keys: 0.8 at time 0, 1 at 0.5 and 1.2 at 1.
		game.introTimeCurve = Curve(0f, 0.8f, 0.5f, 1f, 1f, 1.2f);
		// GameUI starts inactive while Intro stays active, so score, combo and timer stay hidden
		// until something activates GameUI.
		game.gameUIObject = Obj("GameUI", game.uiScreen, 0f, 0f, 0f, false);
		game.scoreText = Label("Score", game.gameUIObject, "0", -7f, 4.6f);
		game.comboText = Label("Combo", game.gameUIObject, "x0", 7f, 4.6f);
		game.gameTimeProgressBar = Obj("Timer", game.gameUIObject, 0f, 4.6f).AddComponent<tk2dUIProgressBar>();
		// Sixty seconds, the figure the second tutorial dialogue tells the player.
		game.gameTime = 60f;

		// At z -1 the flash is nearer the camera (at z -10) than the tiles and labels at z 0, so
		// it draws over them.
		var flash = Sprite("Flash", common.ui, "Flash", 0f, 0f, -1f);
		// White at alpha 0, with the object inactive and the Flash component disabled, so nothing
		// shows until the controller turns them on.
		flash.color = new Color(1f, 1f, 1f, 0f);
		flash.gameObject.SetActive(false);
		game.flash = flash.gameObject.AddComponent<Flash>();
		// The curve rises from 0 to 0.6 by time 0.1, then falls back to 0 at 1, giving a quick
		// flash and a long fade.
		game.flash.animCurve = Curve(0f, 0f, 0.1f, 0.6f, 1f, 0f);
		game.flash.enabled = false;

		// The tutorial: NEXT chains to the second dialogue, whose OK ends the tutorial.
		var tutorial = Obj("Tutorial", common.ui).AddComponent<Tutorial>();
		tutorial.gameMode = Tutorial.GameMode.ARCADE;
		var first = Dialogue("Tutorial1", tutorial.gameObject, "SWIPE OR PRESS D, W, A, S TO PLAY THE ROW\nWHOSE FRONT TILE MATCHES THE CENTRE TILE.", "NEXT");
		var second = Dialogue("Tutorial2", tutorial.gameObject, "MATCH AS MANY AS YOU CAN IN 60 SECONDS.\nMATCHES IN A ROW RAISE THE COMBO AND THE POINTS.", "OK");
		// Only the second box's button is listed as an end button, so NEXT on the first box moves
		// on without ending the tutorial.
		first.nextBox = second.gameObject;
		tutorial.tutorials = new[] { first, second };
		tutorial.tutorialEndNextButtons = new[] { second.closeDialogueButtons[0] };

		// The finish screen, shown when time is up.
		game.finishScreen = Obj("FinishScreen", common.ui, 0f, 0f, 0f, false);
		var final = game.finishScreen.AddComponent<FinalScreen>();
		final.screenShake = shake;
		final.lowPassFilter = common.audio.musicSource.gameObject.AddComponent<AudioLowPassFilter>();
		// At z 1.1 the background lies behind the labels and tiles at z 0.
		final.backgroundSprite = Sprite("Background", game.finishScreen, "FinishBackground", 0f, 0f, 1.1f);
		final.matchesText = Label("MatchesLabel", game.finishScreen, "MATCHES", 0f, 3.2f);
		final.matchesAmountText = Label("Matches", game.finishScreen, "0x", 0f, 2.6f);
		var strip = Obj("MatchTiles", game.finishScreen, 0f, 1.6f);
		// Full alpha: FinalScreen fades the strip in, and a recycled tile takes alphaLevel again.
		final.matchesTileShow = new[] { Setter("MatchesShow", strip, "MatchTile", 0f, 0f, 1f) };
		final.tileMatches = new ColourPaletteSetter[10];
		// Ten tiles at x = 1.5·(i+1), from 1.5 for i=0 to 15 for i=9, to the right of MatchesShow
		// at x 0.
		for (int i = 0; i < 10; i++) final.tileMatches[i] = Setter("MatchTile", strip, "MatchTile", 1.5f * (i + 1), 0f, 1f);
		final.comboText = Label("ComboLabel", game.finishScreen, "BEST COMBO", 0f, 0.4f);
		final.comboAmountText = Label("ComboAmount", game.finishScreen, "0x", 0f, -0.21f, 1.05f);
		final.bestComboText = Label("BestCombo", game.finishScreen, "BEST!", 1.5f, -0.21f);
		final.scoreAmountText = Label("ScoreLabel", game.finishScreen, "SCORE", 0f, -1.2f);
		final.scoreText = Label("FinalScore", game.finishScreen, "0", 0f, -0.02f, 1.05f);
		final.bestScoreText = Label("BestScore", game.finishScreen, "BEST!", 1.5f, -1.8f);
		var replay = Button("Replay", game.finishScreen, -2f, -3.5f);
		replay.gameObject.AddComponent<ButtonReloadScene>();
		var menu = Button("Menu", game.finishScreen, 2f, -3.5f);
		// "Menu" must match the name Player.Start registers the Menu scene under.
		menu.gameObject.AddComponent<ButtonLoadScene>().sceneName = "Menu";
		final.screenButtons = new[] { replay, menu };
	}
}
