// The Menu's level select panel (PuzzleSelect and its 15 PuzzleLevelTiles, Next, Back, Home).
using UnityEngine;
using static Build;

public static partial class Scenes
{
	/// <summary>Fills the (inactive) level select panel; Home goes back to mainPanel.</summary>
	public static void LevelSelectPanel(GameObject panel, GameObject mainPanel)
	{
	}
}
