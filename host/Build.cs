// Helpers the scene and prefab builders share: objects, sprites, texts, buttons, curves, the
// part every scene has (cameras, palette, audio, aspect scaler, pointer) and the 24-tile board.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Build
{
	public static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		go.SetActive(active);
		return go;
	}

	public static tk2dSprite Sprite(string name, GameObject parent, string sprite, float x = 0f, float y = 0f, float z = 0f)
	{
		var s = Obj(name, parent, x, y, z).AddComponent<tk2dSprite>();
		s.SetSprite(sprite);
		return s;
	}

	public static Text Label(string name, GameObject parent, string text, float x = 0f, float y = 0f, float z = 0f)
	{
		var t = Obj(name, parent, x, y, z).AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static tk2dTextMesh Mesh(string name, GameObject parent, string text, float x = 0f, float y = 0f, float z = 0f)
	{
		var t = Obj(name, parent, x, y, z).AddComponent<tk2dTextMesh>();
		t.text = text;
		return t;
	}

	/// <summary>A GenericButton with a BoxCollider and tag MenuButton.</summary>
	public static GenericButton Tappable(string name, GameObject parent = null, float x = 0f, float y = 0f, bool active = true)
	{
		var go = Obj(name, parent, x, y, 0f, active);
		go.tag = "MenuButton";
		var button = go.AddComponent<GenericButton>();
		go.AddComponent<BoxCollider>();
		return button;
	}

	/// <summary>A Tappable with a tk2dSprite; a plain one has HoverColorButton, a coloured one
	/// ColourPaletteSetter and a child Shadow sprite instead.</summary>
	public static GenericButton Button(string name, GameObject parent, float x = 0f, float y = 0f, bool coloured = false, int colourID = -1, bool active = true)
	{
		var button = Tappable(name, parent, x, y, active);
		var go = button.gameObject;
		go.AddComponent<tk2dSprite>().SetSprite("Button");
		if (coloured)
		{
			Sprite("Shadow", go, "ButtonShadow", 0f, -0.1f, 0.1f);
			go.AddComponent<ColourPaletteSetter>().colourID = colourID;
		}
		else go.AddComponent<HoverColorButton>();
		return button;
	}

	/// <summary>The button opens target and closes the panel it sits on.</summary>
	public static void Opens(GenericButton button, GameObject target, GameObject close)
	{
		var open = button.gameObject.AddComponent<ButtonOpenGameObject>();
		open.gameObjectToOpen = target;
		open.shouldCloseSelf = true;
		open.ownObjectToClose = close;
	}

	/// <summary>A sprite with its Shadow child (sprite + "Shadow") and a ColourPaletteSetter.</summary>
	public static ColourPaletteSetter Setter(string name, GameObject parent, string sprite, float x, float y = 0f, float alpha = 0.15f, float saturate = 0.5f)
	{
		var go = Sprite(name, parent, sprite, x, y).gameObject;
		Sprite("Shadow", go, sprite + "Shadow", 0f, -0.1f, 0.1f);
		var setter = go.AddComponent<ColourPaletteSetter>();
		setter.alphaLevel = alpha;
		setter.saturateLevel = saturate;
		return setter;
	}

	/// <summary>An inactive dialogue (box sprite, text) closed by its one button.</summary>
	public static DialogueBox Dialogue(string name, GameObject parent, string text, string button)
	{
		var go = Obj(name, parent, 13.5f, 0f, -0.14f, false);
		Sprite("Box", go, "Dialogue");
		Label("Text", go, text, 0f, 0.5f);
		var box = go.AddComponent<DialogueBox>();
		box.closeDialogueButtons = new[] { Button(button, go, 0f, -1.5f) };
		return box;
	}

	/// <summary>A curve through (time, value) pairs.</summary>
	public static AnimationCurve Curve(params float[] pairs) =>
		new AnimationCurve(Enumerable.Range(0, pairs.Length / 2).Select(i => new Keyframe(pairs[2 * i], pairs[2 * i + 1])).ToArray());

	public static readonly string[] SceneNames = { "Menu", "Arcade", "Puzzle", "LevelEditor" };

	public class Common
	{
		public GameObject rig, ui;
		public Camera main, blur;
		public ColourPalette palette;
		public AudioController audio;
	}

	/// <summary>What every scene has: a camera rig with the main camera (tag MainCamera) and the blur
	/// camera (RenderTexture, SetupRT), ColourPalette, AudioController (12 sounds, a music track per
	/// scene), the UI root with AspectScaler, and the Pointer. Built first, so palette and audio wake first.</summary>
	public static Common Scene()
	{
		var c = new Common();
		c.rig = Obj("CameraRig");
		var cam = Obj("MainCamera", c.rig, 0f, 0f, -10f);
		cam.tag = "MainCamera";
		c.main = cam.AddComponent<Camera>();
		var blur = Obj("BlurCamera", c.rig, 0f, 0f, -10f);
		c.blur = blur.AddComponent<Camera>();
		c.blur.targetTexture = new RenderTexture(Screen.width, Screen.height);
		blur.AddComponent<SetupRT>();

		c.palette = Obj("ColourPalette").AddComponent<ColourPalette>();
		c.palette.mainCamera = c.main;
		c.palette.blurCamera = c.blur;

		var audio = Obj("AudioController");
		c.audio = audio.AddComponent<AudioController>();
		c.audio.audioSource = audio.AddComponent<AudioSource>();
		c.audio.musicSource = Obj("Music", audio).AddComponent<AudioSource>();
		c.audio.centerPoint = audio.transform;
		c.audio.audioSounds = Enum.GetNames(typeof(AudioController.SoundNames)).Select(n => new AudioClip(n)).ToArray();
		c.audio.musicTracks = SceneNames.Select(n => new AudioClip(n)).ToArray();

		c.ui = Obj("UI");
		c.ui.AddComponent<AspectScaler>().animCurve = Curve(0f, 1f, 1f, 0.75f);

		var pointer = Obj("Pointer", null, 0f, 0f, 0.48f);
		var p = pointer.AddComponent<Pointer>();
		p.cameraMain = c.main;
		p.tk2dSprite = pointer.AddComponent<tk2dSprite>();
		p.tk2dSprite.SetSprite("Pointer");
		return c;
	}

	/// <summary>The 24 PuzzleTiles of the Puzzle and LevelEditor scenes: tile 4y+x at (2x-3, 2y-5), layer
	/// PuzzleTile, each with its shadow, type sprite, match block holding the moves text, curves and
	/// explode particles.</summary>
	public static PuzzleTile[] Board(GameObject parent)
	{
		var board = Obj("Board", parent);
		var tiles = new PuzzleTile[24];
		for (int y = 0; y < 6; y++)
			for (int x = 0; x < 4; x++)
			{
				var go = Obj("Tile" + (4 * y + x), board, 2 * x - 3, 2 * y - 5);
				go.layer = LayerMask.NameToLayer("PuzzleTile");
				go.AddComponent<tk2dSprite>().SetSprite("Tile");
				go.AddComponent<BoxCollider>();
				var tile = go.AddComponent<PuzzleTile>();
				tile.shadowSprite = Sprite("Shadow", go, "TileShadow", 0f, -0.2f, 0.1f);
				tile.tileTypeSprite = Sprite("Type", go, "Bomb", 0f, 0f, -0.1f);
				tile.tileTypeSprite.gameObject.SetActive(false);
				tile.matchBlock = Obj("Match", go, 0f, 0f, -0.1f, false);
				tile.movesText = Label("Moves", tile.matchBlock, "0");
				tile.tileTypeAnimateCurve = Curve(0f, 0f, 1f, 1f);
				tile.moveAnimationCurve = Curve(0f, 0f, 1f, 1f);
				tile.explodeParticle = Obj("Explode", go).AddComponent<ParticleSystem>();
				tiles[4 * y + x] = tile;
			}
		return tiles;
	}

	/// <summary>Enough top bar setters for the most colours a level file has to score.</summary>
	const int TopBarSize = 16;

	/// <summary>The top bar of colours still to score, above the board of the Puzzle and LevelEditor scenes.</summary>
	public static ColourPaletteSetter[] TopBar(GameObject map)
	{
		var bar = Obj("TopBar", map, 0f, 6.6f);
		return Enumerable.Range(0, TopBarSize)
			.Select(i => Setter("Colour" + (i + 1), bar, "TopBarTile", -3.5f + 0.9f * (i % 8), 0.7f * -(i / 8), 1f, 1f)).ToArray();
	}
}
