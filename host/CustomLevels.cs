// The Menu's custom levels panel (MenuCustomLevels, its no-level message, Email, Home).
using UnityEngine;
using static Build;

public static partial class Scenes
{
	/// <summary>Fills the (inactive) custom levels panel; Home goes back to mainPanel.</summary>
	public static void CustomLevelsPanel(GameObject panel, GameObject mainPanel)
	{
		var list = Obj("MenuCustomLevels", panel).AddComponent<MenuCustomLevels>();
		list.noLevelMessage = Label("NoLevels", list.gameObject, "NO CUSTOM LEVELS YET! MAKE ONE IN THE LEVEL EDITOR.", 0f, 1f).gameObject;
		var scroll = Obj("Scroll", list.gameObject);
		list.scrollArea = scroll.AddComponent<tk2dUIScrollableArea>();
		list.scrollArea.contentContainer = Obj("Content", scroll);
		list.scrollContent = list.scrollArea.contentContainer.transform;

		Button("Email", panel, -1.5f, -4f, true, 1).gameObject.AddComponent<ButtonEmailLevelsToSelf>();
		Opens(Button("Home", panel, 1.5f, -4f, true, 0), mainPanel, panel);
	}
}
