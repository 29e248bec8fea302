// The LevelEditor scene, built in code from the game's classes (see ../shared/DESIGN.md, "The scenes").
using System.Linq;
using UnityEngine;
using static Build;

public static partial class Scenes
{
	/// <summary>An inactive dialogue under parent with a close button (No, OK) and a text.</summary>
	static DialogueBox EditorDialogue(string name, GameObject parent, string close, string text = null)
	{
		// Placed at x 13.5 and inactive, the same spot and state that Build.Dialogue uses. The
		// DialogueBox goes on the new object itself.
		var box = Obj(name, parent, 13.5f, 0f, -0.14f, false).AddComponent<DialogueBox>();
		// A "No" button sits at x 1, leaving x -1 for the Yes button that callers add. Any other
		// label is centred at x 0.
		box.closeDialogueButtons = new[] { Button(close, box.gameObject, close == "No" ? 1f : 0f, -1.5f) };
		// Uses a text mesh rather than a UI Text, and only when text is given. The overwrite and
		// delete dialogues pass none and add their own Description label.
		if (text != null) Mesh("Text", box.gameObject, text, 0f, 0.5f);
		return box;
	}

	public static void LevelEditor()
	{
		var common = Scene();
		var shake = common.rig.AddComponent<ScreenShake>();

		// Map sits at y -0.3 with a scale of 0.75, so the border, the 24-tile board and the top
		// bar built under it are all scaled to match.
		var mapGo = Obj("Map", null, 0f, -0.3f);
		mapGo.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
		var map = mapGo.AddComponent<MapController>();
		map.levelEditorMode = true;
		map.borderSprite = Sprite("Border", mapGo, "Border", 0f, 0f, 0.2f);
		map.puzzleTiles = Board(mapGo);
		map.topBarTiles = TopBar(mapGo);

		var ui = common.ui;
		// The tile-type bar: a button for each TileType (buttonID = its value) and the marker.
		var bar = Obj("TileBar", ui, 0f, 4.6f);
		// Parallel arrays: index i is both a button's buttonID and its sprite, so reordering one
		// array without the other mismatches a type's picture and value.
		string[] types = { "Colour", "None", "Bomb", "MultiColour", "Start", "Obstacle" };
		string[] sprites = { "Tile", "TileNone", "Bomb", "Multi-Colour", "TileStart", "TileBlock" };
		var typeButtons = types.Select((t, i) =>
		{
			// x = i - 2.5 spreads the six buttons from -2.5 to 2.5 in steps of 1, centred on the
			// bar.
			var b = Button(t, bar, i - 2.5f, 0f);
			b.buttonID = i;
			b.GetComponent<tk2dSprite>().SetSprite(sprites[i]);
			return b;
		}).ToArray();
		// The marker starts at x -2.5, over the first (Colour) button. At z -0.276 it is drawn in
		// front of the buttons.
		var marker = Sprite("Marker", bar, "TileSelect", -2.5f, 0.06f, -0.276f);

		var play = Button("Play", ui, -3f, -4.6f);
		play.gameObject.AddComponent<ButtonPlayEditor>().gameState = true;
		// Stop shares Play's position but starts inactive, and the two carry opposite gameState
		// values.
		var stop = Button("Stop", ui, -3f, -4.6f, active: false);
		stop.gameObject.AddComponent<ButtonPlayEditor>().gameState = false;
		var save = Button("Save", ui, -1f, -4.6f);
		var load = Button("Load", ui, 1f, -4.6f);
		var shuffle = Button("Shuffle", ui, 3f, -4.6f);
		shuffle.gameObject.AddComponent<ButtonShuffle>();
		Button("Menu", ui, 0f, -6.2f).gameObject.AddComponent<ButtonLoadScene>().sceneName = "Menu";

		var dialogues = Obj("Dialogues", ui);

		// Save: the name box (the keyboard opens on release), its button, the information text.
		var saveGo = Obj("SaveDialogue", dialogues, 13.5f, 0f, -0.14f, false);
		var saveBox = saveGo.AddComponent<DialogueBox>();
		var saveDialogue = saveGo.AddComponent<ButtonSaveDialogue>();
		var nameBox = Button("NameBox", saveGo, 0f, 1.5f);
		// This one Text is handed to InputBox, to the map and to the save dialogue, so all three
		// read and write the same name.
		var name = Label("Name", nameBox.gameObject, "");
		nameBox.gameObject.AddComponent<InputBox>().nameTextMesh = name;
		map.saveNameDialogue = name;
		var saveLevel = Button("SaveLevel", saveGo, 0f, -1.5f);
		saveDialogue.saveNameText = name;
		// The misspelled field names are the component's own and must be used as they stand.
		saveDialogue.saveDialgue = saveBox;
		saveDialogue.saveLevel = saveLevel;
		saveDialogue.saveLevelButtonText = Label("Label", saveLevel.gameObject, "SAVE");
		saveDialogue.infomationText = Label("Information", saveGo, "", 0f, 0f);

		// Overwrite: Yes saves over the level, No closes.
		var overwriteBox = EditorDialogue("OverwriteDialogue", dialogues, "No");
		var overwrite = overwriteBox.gameObject.AddComponent<ButtonOverwriteDialogue>();
		overwrite.dialgue = overwriteBox;
		overwrite.yesButton = Button("Yes", overwriteBox.gameObject, -1f, -1.5f);
		overwrite.description = Label("Description", overwriteBox.gameObject, "", 0f, 0.5f);
		saveDialogue.overwriteDialogue = overwrite;

		// Delete: Yes removes the file, No closes.
		var deleteBox = EditorDialogue("DeleteDialogue", dialogues, "No");
		var delete = deleteBox.gameObject.AddComponent<ButtonDeleteLevelDialgue>();
		delete.deleteDialgue = deleteBox;
		delete.deleteYesButton = Button("Yes", deleteBox.gameObject, -1f, -1.5f);
		delete.deleteDescription = Label("Description", deleteBox.gameObject, "", 0f, 0.5f);

		// Load: LoadLevelMenu before its DialogueBox, so the list's buttons are in place when the box subscribes them.
		var loadGo = Obj("LoadDialogue", dialogues, 13.5f, 0f, -0.14f, false);
		var loadMenu = loadGo.AddComponent<LoadLevelMenu>();
		var loadBox = loadGo.AddComponent<DialogueBox>();
		loadMenu.dialogueBox = loadBox;
		loadMenu.closeButton = Button("Close", loadGo, 2.5f, 3f);
		loadMenu.noLevelMessage = Mesh("NoLevels", loadGo, "NO SAVED LEVELS").gameObject;
		var content = Obj("Content", loadGo, -3f, 2.5f);
		// Content is scaled 10 in x and y and is both the scroll area's container and the
		// LoadLevelMenu's scrollContent.
		content.transform.localScale = new Vector3(10f, 10f, 1f);
		loadMenu.scrollContent = content.transform;
		loadMenu.scrollArea = loadGo.AddComponent<tk2dUIScrollableArea>();
		loadMenu.scrollArea.contentContainer = content;
		loadMenu.deleteLevelDialogue = delete;

		var errorBox = EditorDialogue("ErrorDialogue", dialogues, "OK", "YOU NEED A START TILE TO PLAY THE LEVEL.");

		var game = Obj("PuzzleGameController").AddComponent<PuzzleGameController>();
		game.mainCamera = common.main;
		game.screenShake = shake;
		// Play, Save, Load, Shuffle and the tile bar form one group, and Stop with the top bar
		// forms the other; PuzzleGameController is handed the two groups separately.
		game.editorObjects = new[] { bar, play.gameObject, save.gameObject, load.gameObject, shuffle.gameObject };
		// The parent of the first top bar setter is the TopBar object from Build.TopBar, so the
		// whole bar is listed, not one tile.
		game.editorPlayObjects = new[] { stop.gameObject, map.topBarTiles[0].transform.parent.gameObject };
		game.errorDialogueBox = errorBox;
		// The error and tutorial boxes are not in this list.
		game.levelEditorBoxes = new[] { saveBox, overwriteBox, loadBox, deleteBox };

		save.gameObject.AddComponent<ButtonOpenDialogue>().dialogueBox = saveBox;
		load.gameObject.AddComponent<ButtonOpenDialogue>().dialogueBox = loadBox;

		var editor = Obj("LevelEditor").AddComponent<LevelEditor>();
		// Array order equals buttonID, which equals the TileType value.
		editor.topTileTypes = typeButtons;
		editor.currentTopTileSprite = marker;
		editor.mainCamera = common.main;

		var tutorialBox = EditorDialogue("TutorialDialogue", dialogues, "OK", "PICK A TILE TYPE ABOVE, THEN TAP THE BOARD TO PLACE IT. PLAY YOUR LEVEL TO THE END BEFORE SAVING IT.");
		var tutorial = Obj("Tutorial").AddComponent<Tutorial>();
		tutorial.gameMode = Tutorial.GameMode.LEVEL_EDITOR;
		tutorial.tutorials = new[] { tutorialBox };
		// The tutorial box's only close button, its OK, is what ends the tutorial.
		tutorial.tutorialEndNextButtons = tutorialBox.closeDialogueButtons;
	}
}
