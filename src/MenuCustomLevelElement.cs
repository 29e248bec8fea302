/*
 * Represents one custom level in a menu list. SetupElement stores the name and date and colours
 * the button from the palette's first colour. A quick tap stores the level in MapController's
 * static fields and loads the Puzzle scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof (GenericButton))]
public class MenuCustomLevelElement : MonoBehaviour
{
    public tk2dTextMesh nameText;
    public tk2dTextMesh dateText;
    public tk2dSprite mainButtonSprite;
    public tk2dSprite mainButtonShadowSprite;

    GenericButton genericButton;
    float pressTime;

    string levelName;
    string dateTime;

    void Awake()
    {
        genericButton = GetComponent<GenericButton>();
        genericButton.clickHandler += StartButton;
        genericButton.releaseHandler += EndButton;
    }

    void StartButton(int buttonID)
    {
        pressTime = Time.time;
    }

    void EndButton(int buttonID)
    {
        // Only a release within 0.1 s of the press opens the level.
        if (genericButton.buttonID == buttonID && Time.time - pressTime < 0.1f)
        {
            // Static fields outlive LoadScene, which carries the choice into the Puzzle scene.
            MapController.currentLevelCustom = levelName;
            MapController.isCustomLevel = true;
            SceneManager.LoadScene("Puzzle");
        }
    }

    public void SetupElement(string levelNameNew, string dateTimeNew)
    {
        Color[] colours = ColourPalette.Instance().paletteColours;

        levelName = levelNameNew;
        dateTime = dateTimeNew;
        nameText.text = levelName.ToUpper();
        dateText.text = dateTime;


        Color newColour = colours[0];
        HSBColor hsb = new HSBColor(newColour);
        mainButtonSprite.color = hsb.ToColor();
        hsb.b *= 0.8f;
        mainButtonShadowSprite.color = hsb.ToColor();
    }
}
