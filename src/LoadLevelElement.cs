/*
 * Represents one saved custom level in the load list. SetupElement stores its name and date and
 * colours the button from the palette background. The load and delete buttons pass the stored name
 * to MapController or to the delete dialogue on press.
 */
using UnityEngine;

public class LoadLevelElement : MonoBehaviour
{
    public tk2dTextMesh nameText;
    public tk2dTextMesh dateText;
    public tk2dSprite mainButtonSprite;
    public tk2dSprite mainButtonShadowSprite;

    public GenericButton loadButton;
    public GenericButton deleteButton;

    string levelName;
    string dateTime;

    void Awake()
    {
        // Both use clickHandler, so they act on press rather than release.
        loadButton.clickHandler += LoadLevel;
        deleteButton.clickHandler += DeleteLevel;
    }

    private void LoadLevel(int buttonID)
    {
        MapController.Instance().LoadLevelCustom(levelName);
    }

    private void DeleteLevel(int buttonID)
    {
        LoadLevelMenu.Instance().deleteLevelDialogue.DeleteLevel(levelName);
    }

    public void SetupElement(string levelNameNew, string dateTimeNew)
    {
        Color[] colours = ColourPalette.Instance().paletteColours;
        Color backgroundColour = ColourPalette.Instance().backgroundColour;

        levelName = levelNameNew;
        dateTime = dateTimeNew;
        nameText.text = levelName.ToUpper();
        dateText.text = dateTime;

        Color newColour = backgroundColour;
        HSBColor hsb = new HSBColor(newColour);
        mainButtonSprite.color = hsb.ToColor();
        // The shadow is the same hue at 80% brightness; for example, 0.9 becomes 0.72.
        hsb.b *= 0.8f;
        mainButtonShadowSprite.color = hsb.ToColor();
    }
}
