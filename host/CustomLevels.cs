// The Menu's custom levels panel (MenuCustomLevels, its no-level message, Email, Home).
using UnityEngine;
using static Build;

public static partial class Scenes
{
	/// <summary>Fills the (inactive) custom levels panel; Home goes back to mainPanel.</summary>
	public static void CustomLevelsPanel(GameObject panel, GameObject mainPanel)
	{
	}
}
