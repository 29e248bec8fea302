// The Arcade scene played through the player: a round, its final screen, its tutorial.
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ArcadeTests
{
	// ArcadeGameController plays row 0, 1, 2, 3 for key D, W, A, S and for a swipe left, down, right, up.
	static readonly string[] Keys = { "D", "W", "A", "S" }, Swipes = { "left", "down", "right", "up" };

	static ArcadeGameController Game => Engine.Find("ArcadeGameController").GetComponent<ArcadeGameController>();
	static ColourTile Front(int row) => Game.rows[row].colourTile.First(t => t.tileID == 0);
	static int Row(bool match) => Enumerable.Range(0, 4).First(r => (Front(r).colourID == Game.middleTile.colourID) == match);

	/// <summary>Gives the centre the row's front colour, then plays the row by its key and runs the commands after.</summary>
	static void Match(Session s, int row, params string[] after)
	{
		Game.middleTile.colourID = Front(row).colourID;
		s.Run(new[] { "key " + Keys[row] }.Concat(after).ToArray());
	}

	static Session Round(int seed)
	{
		var s = new Session();
		PlayerPrefs.SetInt("ArcadeTutorial", 1);
		Random.InitState(seed);
		Engine.LoadScene("Arcade");
		return s;
	}

	[Fact]
	public void RoundCountsDownThenMatchesScoreWithRisingPitchAndAMissResetsTheCombo()
	{
		using var s = Round(1);
		var go = s.Run("wait 3.5", "show Intro");
		Assert.Equal(3, Regex.Matches(s.All, @"\[sound\] Timer\n").Count);
		Assert.Contains("IntroTime \"GO!\"", go);
		var game = s.Run("wait 0.6", "show GameScreen");
		Assert.Contains("[sound] TimerComplete", game);
		Assert.Equal(13, Regex.Matches(game, "ColourTile #").Count);

		int row = Row(true);
		var spent = Front(row);
		Assert.Contains("[sound] ArcadeSuccess (pitch 0.5)", s.Run("key " + Keys[row]));
		Assert.Equal(("50", "x1"), (Game.scoreText.text, Game.comboText.text));
		s.Run("wait 0.6");
		Assert.Equal(2, spent.tileID);
		Assert.All(Game.rows, r => Assert.Equal(new[] { 0, 1, 2 }, r.colourTile.Select(t => t.tileID).OrderBy(i => i)));

		Assert.Contains("[sound] ArcadeSuccess (pitch 0.55)", s.Run("swipe " + Swipes[Row(true)]));
		Assert.Equal(("150", "x2"), (Game.scoreText.text, Game.comboText.text));
		Assert.Contains("[sound] ArcadeFail (pitch 0.5)", s.Run("wait 0.6", "key " + Keys[Row(false)]));
		Assert.Equal(("150", "x0"), (Game.scoreText.text, Game.comboText.text));
		Assert.True(Game.flash.enabled);

		s.Run("wait 30");
		Assert.InRange(Engine.Find("Timer").GetComponent<tk2dUIProgressBar>().Value, 0.45f, 0.5f);
	}

	[Fact]
	public void ARowEmptiedByThreeQuickMatchesGetsItsFrontTileBack()
	{
		using var s = Round(3);
		s.Run("wait 4.1");
		// The centre is given row 0's front colour before each match, so each key D matches; with
		// seed 3 the centre colour drawn after the third match comes from another row.
		for (int i = 0; i < 3; i++) Match(s, 0);
		s.Run("wait 1");
		Assert.Equal(new[] { 0, 1, 2 }, Game.rows[0].colourTile.Select(t => t.tileID).OrderBy(i => i));
		Match(s, 0);
		Assert.Equal(("500", "x4"), (Game.scoreText.text, Game.comboText.text));
		Assert.DoesNotContain("[exception]", s.All);
	}

	[Fact]
	public void FinalScreenRevealsTheRoundSavesOnlyABestAndReplaysOrGoesToMenu()
	{
		using var s = Round(2);
		s.Run("wait 4.1");
		// Eleven matches, more than the strip's ten tiles: the centre is given the front colour of each row in turn.
		for (int i = 0; i < 11; i++) Match(s, i % 4, "wait 0.6");
		var start = s.Run("wait 53.5", "show");
		Assert.DoesNotContain("GameScreen", start);
		Assert.Contains("Matches \"0x\"", start);
		Assert.DoesNotContain("Replay", start);

		var end = s.Run("wait 5", "show FinishScreen");
		foreach (var line in new[] { "Matches \"11x\"", "ComboAmount \"11x\"", "FinalScore \"3,300\"", "BestCombo", "BestScore", "Replay", "Menu" })
			Assert.Contains(line, end);
		// Every match tile, the recycled 11th too, is at full alpha.
		Assert.All(Regex.Matches(end, "MatchTile #[0-9A-F]{6}(..)"), m => Assert.Equal("FF", m.Groups[1].Value));
		var prefs = File.ReadAllText(Path.Combine(s.Dir, "PlayerPrefs.txt"));
		Assert.Contains("Score=3300", prefs);
		Assert.Contains("Combo=11", prefs);

		// A round with no match is below the best: nothing is saved or marked.
		Assert.Contains("[scene] Arcade", s.Run("click Replay"));
		end = s.Run("wait 68", "show FinishScreen");
		Assert.Contains("FinalScore \"0\"", end);
		Assert.DoesNotContain("Best", end);
		Assert.Equal((3300, 11), (PlayerPrefs.GetInt("Score"), PlayerPrefs.GetInt("Combo")));
		Assert.Contains("[scene] Menu", s.Run("click Menu"));
	}

	[Fact]
	public void TutorialHoldsTheFirstRoundUntilNextAndOkThenIsNotShownAgain()
	{
		using var s = new Session();
		Engine.LoadScene("Arcade");
		var held = s.Run("wait 5", "show Tutorial1", "show Intro");
		Assert.Contains("NEXT", held);
		Assert.Contains("IntroTime \"3\"", held);
		Assert.DoesNotContain("[sound] Timer", held);

		var second = s.Run("click NEXT", "wait 1", "show Tutorial");
		Assert.Contains("OK", second);
		Assert.DoesNotContain("NEXT", second);
		Assert.Equal(0, PlayerPrefs.GetInt("ArcadeTutorial"));

		var round = s.Run("click OK", "wait 4.2", "show GameUI");
		Assert.Equal(1, PlayerPrefs.GetInt("ArcadeTutorial"));
		Assert.Contains("[sound] TimerComplete", round);
		Assert.Contains("Timer bar", round);

		s.Restart();
		Engine.LoadScene("Arcade");
		Assert.Null(Engine.Find("Tutorial1"));
		Assert.Contains("[sound] TimerComplete", s.Run("wait 4.2"));
	}
}
