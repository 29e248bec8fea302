/*
 * Drives the Menu scene through Session commands and checks what it prints and which objects
 * Engine.Find reaches: the splash, the best score, settings that persist, links, palettes, panels
 * and custom levels. Tests set PlayerPrefs or write level files into the session's folder, then
 * call Restart so the menu reads them at start. Get and Text fetch the n-th object of a name,
 * counting from 1, and read its component or text.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Null when no n-th object of that name exists.
	/// </summary>
	static T Get<T>(string name, int n = 1) where T : class => Engine.Find(name, n)?.GetComponent<T>();
	/// <summary>
	/// Tries a UI Text first and falls back to a tk2dTextMesh; null if the object has neither.
	/// </summary>
	static string Text(string name, int n = 1) => Get<UnityEngine.UI.Text>(name, n)?.text ?? Get<tk2dTextMesh>(name, n)?.text;

	[Fact]
	public void SplashPlaysItsSoundThenOpensTheMenuWithMusicAndIsSkippedOnALaterVisit()
	{
		using var s = new Session(seenSplash: false);
		// In its first second the splash plays only its sound, with no music and no main panel; by
		// 2.5 seconds the menu music plays and the panel is open.
		var first = s.Run("wait 1");
		Assert.Contains("[sound] SplashIntro", first);
		Assert.DoesNotContain("[music]", first);
		Assert.Null(Engine.Find("MainPanel"));
		Assert.Contains("[music] play Menu", s.Run("wait 1.5"));
		Assert.NotNull(Engine.Find("MainPanel"));

		int at = s.All.Length;
		// Loaded straight through SceneManager, not Run, so what it prints is taken from `at` on
		// and joined to the output of the wait.
		SceneManager.LoadScene("Menu");
		var later = s.All.Substring(at) + s.Run("wait 3");
		Assert.Contains("[music] play Menu", later);
		Assert.DoesNotContain("SplashIntro", later);
		Assert.Null(Engine.Find("Splash"));
		Assert.NotNull(Engine.Find("MainPanel"));
		Assert.DoesNotContain("[exception]", s.All);
	}

	[Fact]
	public void MainMenuShowsTheBestScoreAndComboOnlyOnceThereIsOne()
	{
		using var s = new Session();
		Assert.Null(Engine.Find("Score"));
		PlayerPrefs.SetInt("Score", 1250);
		PlayerPrefs.SetInt("Combo", 5);
		PlayerPrefs.Save();
		// The best score is set after the menu has started, so the menu only shows it after a
		// restart.
		s.Restart();
		// 1250 is printed with a thousands separator and the combo after it in brackets.
		Assert.Contains("Score \"1,250 (5x)\"", s.Run("show MainMenu"));
	}

	[Fact]
	public void SettingsSwitchMusicSoundAndNightAndKeepThemAcrossARestart()
	{
		using var s = new Session();
		s.Run("click Settings");
		// The first State belongs to music and the second to sound.
		Assert.Equal(new[] { "ON", "ON", "NIGHT MODE" }, new[] { Text("State"), Text("State", 2), Text("Night") });
		Assert.Contains("[music] stop", s.Run("click Music"));
		s.Run("click Sound");
		// With sound off, clicking Night plays no click sound.
		Assert.DoesNotContain("[sound]", s.Run("click Night"));
		Assert.Equal(new[] { "OFF", "OFF", "DAY MODE" }, new[] { Text("State"), Text("State", 2), Text("Night") });
		Assert.Equal(2.5f, Engine.Find("Knob").transform.localPosition.x);
		Assert.Equal(0.4f, Get<tk2dTextMesh>("MusicLabel").color.r);
		// Off states move the knob to x 2.5 and dim the label to 0.4; day mode makes the
		// background white.
		Assert.Equal(Color.white, Camera.main.backgroundColor);

		s.Restart();
		// Only output since the last scene load is searched: music stays off after the restart.
		Assert.DoesNotContain("[music]", s.All.Substring(s.All.LastIndexOf("[scene]")));
		s.Run("click Settings");
		Assert.Equal(new[] { "OFF", "OFF", "DAY MODE" }, new[] { Text("State"), Text("State", 2), Text("Night") });
		Assert.Contains("[music] play Menu", s.Run("click Music"));
		s.Run("click Sound");
		var night = s.Run("click Night");
		Assert.Contains("[sound] ButtonClick", night);
		Assert.Equal(new[] { "ON", "ON", "NIGHT MODE" }, new[] { Text("State"), Text("State", 2), Text("Night") });
		Assert.Equal(1f, Get<tk2dTextMesh>("MusicLabel").color.r);
		// Night mode's background is a dark grey of 0.15 on each channel.
		Assert.Equal(new Color(0.15f, 0.15f, 0.15f, 1f), Camera.main.backgroundColor);
		Assert.DoesNotContain("[exception]", s.All);
	}

	[Fact]
	public void WebsitePrintsTheUrlItOpens()
	{
		using var s = new Session();
		Assert.Contains("[open] https://", s.Run("click Website"));
	}

	[Fact]
	public void ExtrasTotalsTheStarsAndSelectsOnlyUnlockedPalettes()
	{
		using var s = new Session();
		PlayerPrefs.SetInt("PuzzleLevelStars1", 3);
		PlayerPrefs.SetInt("PuzzleLevelStars50", 1);
		PlayerPrefs.Save();
		// Stars of 3 and 1 are totalled to the 4 checked below.
		s.Restart();
		// A coloured button shows its palette colour, which follows the palette picked.
		Color Arcade() => Get<tk2dSprite>("Arcade").color;
		var arcade = Arcade();
		Assert.NotEqual(Color.white, arcade);
		s.Run("click Extras", "wait 0.1");
		Assert.Equal("4", Text("Stars"));
		const string button = "ColourPaletteButton(Clone)";
		var palette = ColourPalette.Instance();
		// Counts the buttons found among the first nine of that name.
		Assert.Equal(palette.colourPaletteAmount - 1, Enumerable.Range(1, 9).Count(i => Engine.Find(button, i) != null));
		for (int i = 0; i < 3; i++)
		{
			var b = Get<MenuColourPalleteButton>(button, i + 1);
			var data = palette.LoadPaletteFromID(i);
			Assert.Equal(data.paletteName.ToUpper(), b.nameText.text);
			Assert.Equal(data.paletteColours[1].ToString(), b.tiles[1].color.ToString());
			// With 4 stars only the third palette, which needs 5, is locked.
			Assert.Equal(i == 2, b.lockObject.activeSelf);
		}
		Assert.Equal("GAIN 5 STARS TO UNLOCK!", Get<MenuColourPalleteButton>(button, 3).starLockText.text);

		Color HomeShadow() => Engine.Find("Home").transform.Find("Shadow").GetComponent<tk2dSprite>().color;
		var before = HomeShadow();
		s.Run("click " + button + " 3");
		// Clicking a locked palette leaves the chosen palette at 0.
		Assert.Equal(0, PlayerPrefs.GetInt("ColourPalette"));
		s.Run("click " + button + " 2");
		Assert.Equal(1, PlayerPrefs.GetInt("ColourPalette"));
		// Choosing palette 1 moves the selected mark from the first button to the second.
		Assert.True(Get<MenuColourPalleteButton>(button, 2).selectedObject.gameObject.activeSelf);
		Assert.False(Get<MenuColourPalleteButton>(button, 1).selectedObject.gameObject.activeSelf);
		var second = palette.LoadPaletteFromID(1);
		Assert.Equal(second.backgroundColour, Camera.main.backgroundColor);
		Assert.NotEqual(before, HomeShadow());
		s.Run("click Home", "wait 0.1");
		Assert.NotEqual(arcade, Arcade());
		Assert.NotEqual(Color.white, Arcade());
		s.Restart();
		// After a restart the chosen palette is still the current one.
		Assert.Equal(second.paletteName, ColourPalette.Instance().currentPalette);
		Assert.DoesNotContain("[exception]", s.All);
	}

	[Fact]
	public void MenuVisualsRunWithoutErrors()
	{
		using var s = new Session(seenSplash: false);
		s.Run("wait 3", "click Puzzle");
		Assert.Null(Engine.Find("MainPanel"));
		// Puzzle swaps the main panel for the level select.
		Assert.NotNull(Engine.Find("LevelSelect"));
		SceneManager.LoadScene("Menu");
		foreach (var panel in new[] { "Custom", "Extras", "Settings" })
		{
			// Each panel hides the main panel and Home brings it back.
			s.Run("click " + panel, "wait 0.1");
			Assert.Null(Engine.Find("MainPanel"));
			s.Run("click Home");
			Assert.NotNull(Engine.Find("MainPanel"));
		}
		s.Run("click Settings", "click Night", "wait 8");
		Assert.Equal(new Color(0.9f, 1f, 0.9f), Get<tk2dSprite>("Night").color);
		Assert.Equal(Color.white, Get<tk2dSprite>("Music").color);
		// After the wait the pointer stands at the Night button's screen point.
		Assert.Equal(Engine.ScreenPoint(Engine.Find("Night")).x, Engine.Find("Pointer").transform.position.x);
		var cube = Engine.Find("Cube0");
		Assert.NotEqual(Vector3.zero, cube.GetComponent<Rotate>().rotateAmount);
		Assert.InRange(cube.transform.localPosition.y, -5f, 5f);
		Assert.NotEqual(Color.white, Get<BackgroundTile>("BgTile0").shadowSprite.color);
		// Compared to three decimal places.
		Assert.Equal(1f, Engine.Find("MenuMusic").transform.localScale.x, 3);
		Assert.Equal(1f, Engine.Find("UI").transform.localScale.x);
		var blur = Get<Camera>("BlurCamera").targetTexture;
		// 480 × 270 is a quarter of each side of the 1920 × 1080 the Screen stub reports.
		Assert.Equal((480, 270), (blur.width, blur.height));
		Assert.DoesNotContain("[exception]", s.All);
	}

	static void WriteLevels(Session s)
	{
		Directory.CreateDirectory(Path.Combine(s.Dir, "CustomLevels"));
		// Star moves, seed 0, a start and 23 empty tiles, then a marker line that the email test
		// looks for.
		File.WriteAllText(Path.Combine(s.Dir, "CustomLevels", "AutoSave.txt"), "1,2,3|\n0|\n4,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,\nauto-tiles");
		File.WriteAllText(Path.Combine(s.Dir, "CustomLevels", "Tower.txt"), "4,5,6|\n0|\n4,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,\ntower-tiles");
	}

	[Fact]
	public void CustomLevelsListsEachFileOrTheNoLevelMessageAndAQuickClickPlaysIt()
	{
		using var s = new Session();
		s.Run("click Custom");
		// With no CustomLevels folder the list shows the no-level message and no entries.
		Assert.NotNull(Engine.Find("NoLevels"));
		Assert.Null(Engine.Find("MenuCustomLevelElement(Clone)"));

		WriteLevels(s);
		// Home and Custom again build the list anew from the files.
		s.Run("click Home", "click Custom");
		Assert.Null(Engine.Find("NoLevels"));
		var entries = new[] { 1, 2, 3 }.Select(i => Get<MenuCustomLevelElement>("MenuCustomLevelElement(Clone)", i)).ToList();
		// No third entry: exactly one per file.
		Assert.Null(entries[2]);
		// Names are shown upper-cased; their order is not fixed, so they are sorted.
		Assert.Equal(new[] { "AUTOSAVE", "TOWER" }, entries.Take(2).Select(e => e.nameText.text).OrderBy(n => n));
		var today = DateTime.Now;
		// Files written today show today's date as day/month/year without zero padding.
		Assert.All(entries.Take(2), e => Assert.Equal(today.Day + "/" + today.Month + "/" + today.Year, e.dateText.text));

		// Engine.Find counts from 1, so the list index gets one added.
		int tower = entries.FindIndex(e => e.nameText.text == "TOWER") + 1;
		Assert.Contains("[scene] Puzzle", s.Run("click MenuCustomLevelElement(Clone) " + tower));
		Assert.True(MapController.isCustomLevel);
		// The custom level name keeps the file's own case and has no extension.
		Assert.Equal("Tower", MapController.currentLevelCustom);
		Assert.DoesNotContain("[exception]", s.All);
	}

	[Fact]
	public void EmailPrintsAMailtoWithEachLevelsNameAndContents()
	{
		using var s = new Session();
		WriteLevels(s);
		s.Run("click Custom");
		var mail = s.Run("click Email");
		Assert.Contains("[open] mailto:", mail);
		// The mailto holds each file's name and its contents.
		foreach (var part in new[] { "AutoSave", "auto-tiles", "Tower", "tower-tiles" }) Assert.Contains(part, mail);
	}

	[Fact]
	public void PaletteLineParsesNameBackgroundAndColours()
	{
		using var s = new Session();
		// Fields split by "|": the name, the background as r,g,b, a field (2 here), then one r,g,b
		// per colour; three-part colours get alpha 1.
		var p = ColourPalette.Instance().LoadPalette("Deep Sea|0.1,0.2,0.3|2|1,0,0|0,0.5,1");
		Assert.Equal("Deep Sea", p.paletteName);
		Assert.Equal(new Color(0.1f, 0.2f, 0.3f), p.backgroundColour);
		Assert.Equal(new[] { new Color(1f, 0f, 0f), new Color(0f, 0.5f, 1f) }, p.paletteColours);
	}
}
