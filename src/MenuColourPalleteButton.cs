/*
 * Runs one palette entry in the extras menu. SetupColourButton paints it from palette data, and
 * Start shows it locked or unlocked by comparing the player's star total with palleteUnlockStars.
 * A quick tap on an unlocked entry saves it as the chosen palette and reloads it. buttonID, set by
 * ExtrasMenu, selects both the threshold and the palette.
 */
using UnityEngine;

[RequireComponent(typeof (GenericButton))]
public class MenuColourPalleteButton : MonoBehaviour
{
    public tk2dSprite selectedObject;
    public tk2dTextMesh nameText;
    public tk2dSprite mainButtonSprite;
    public tk2dSprite mainButtonShadowSprite;

    public GameObject lockObject;
    public GameObject unlockObject;
    public tk2dTextMesh starLockText;
    public tk2dSprite starLockSprite;
    /// <summary>
    /// Stars needed per buttonID; 16 entries cover IDs 0 to 15, and IDs 0 and 1 are open from the
    /// start.
    /// </summary>
    public static int[] palleteUnlockStars = {
        0,
        0,
        5, 
        5, 
        10, 
        10, 
        15, 
        15, 
        25,
        50, 
        75,
        100,
        120,
        130,
        140,
        150};

    public tk2dSprite[] tiles;
    public tk2dSprite[] tilesShadows;

    GenericButton genericButton;
    /// <summary>
    /// Time.time of the last press, compared on release.
    /// </summary>
    float pressTime;

    void Awake()
    {
        genericButton = GetComponent<GenericButton>();
        genericButton.clickHandler += StartButton;
        genericButton.releaseHandler += EndButton;
    }

	// Use this for initialization
	void Start ()
    {
        starLockText.text = "GAIN " + palleteUnlockStars[genericButton.buttonID].ToString() + " STARS TO UNLOCK!";

        // ID 4 needs 10 stars, so a player with 8 sees the lock unless the cheat flag is set.
        if (palleteUnlockStars[genericButton.buttonID] <= ExtrasMenu.Instance().userTotalLevelStars || PuzzleLevelTile.CheatEnabled)
        {
            unlockObject.SetActive(true);
            lockObject.SetActive(false);
        }
        else
        {
            unlockObject.SetActive(false);
            lockObject.SetActive(true);
        }
	}
	
    void StartButton(int buttonID)
    {
        pressTime = Time.time;
    }

    void EndButton(int buttonID)
    {
        if (palleteUnlockStars[genericButton.buttonID] <= ExtrasMenu.Instance().userTotalLevelStars || PuzzleLevelTile.CheatEnabled)
        {
            // Only a release within 0.1 s of its press counts as a choice; longer presses are
            // ignored.
            if (genericButton.buttonID == buttonID && Time.time - pressTime < 0.1f)
            {
                PlayerPrefs.SetInt("ColourPalette", buttonID);
                PlayerPrefs.Save();
                // UnSelectAll calls SelectPalette(false) on every button, and each of those calls
                // also runs ExtrasMenu.ChangePalette.
                ExtrasMenu.Instance().UnSelectAll();
                SelectPalette(true);

                ColourPalette.Instance().LoadCurrentFromFile();
            }
        }
    }

    public void SelectPalette(bool selectState)
    {
        // Every call, whether selecting or not, reloads the palette and raises the change event.
        ExtrasMenu.Instance().ChangePalette();
        selectedObject.gameObject.SetActive(selectState);
    }

    public void SetupColourButton(int colourPaletteID)
    {
        ColourPalette.PaletteData selectedPalette = ColourPalette.Instance().LoadPaletteFromID(colourPaletteID);
        nameText.text = selectedPalette.paletteName.ToUpper();

        Color backgroundColour = selectedPalette.backgroundColour;
        float backgroundIntensity = backgroundColour.r + backgroundColour.g + backgroundColour.b;
        // Text goes light on dark backgrounds: (0.2, 0.3, 0.4) sums to 0.9, below 1.5, so the
        // labels turn 0.9 grey.
        if(backgroundIntensity < 1.5f)
        {
            nameText.color = new Color(0.9f, 0.9f, 0.9f, 1.0f);
            starLockText.color = new Color(0.9f, 0.9f, 0.9f, 1.0f);
            starLockSprite.color = new Color(0.9f, 0.9f, 0.9f, 1.0f);
        }
        else
        {
            nameText.color = new Color(0.1f, 0.1f, 0.1f, 1.0f);
            starLockText.color = new Color(0.1f, 0.1f, 0.1f, 1.0f);
            starLockSprite.color = new Color(0.1f, 0.1f, 0.1f, 1.0f);
        }


        // The selection marker takes the palette's first colour.
        selectedObject.color = selectedPalette.paletteColours[0];

        Color newColour = selectedPalette.backgroundColour;
        HSBColor hsb = new HSBColor(newColour);
        mainButtonSprite.color = hsb.ToColor();
        hsb.b *= 0.8f;
        mainButtonShadowSprite.color = hsb.ToColor();

        // Tile slots beyond the palette's colour count are hidden; four slots with three colours
        // hide slot 3.
        for(int i = 0; i < tiles.Length;i++)
        {
            if(i < selectedPalette.paletteColours.Length)
            {
                Color newTileColour = selectedPalette.paletteColours[i];
                hsb = new HSBColor(newTileColour);
                tiles[i].color = hsb.ToColor();
                hsb.b *= 0.8f;
                tilesShadows[i].color = hsb.ToColor();
            }
            else
            {
                tiles[i].gameObject.SetActive(false);
                tilesShadows[i].gameObject.SetActive(false);
            }
        }
    }
}
