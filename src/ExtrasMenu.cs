/*
 * Builds the extras menu. It totals the player's saved level stars, spawns one palette button per
 * selectable colour palette into a scroll area, and relays palette changes to listeners through
 * changePaletteHandler. Palette buttons read userTotalLevelStars and call UnSelectAll and
 * ChangePalette through the singleton.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Parameterless event type, raised after the current palette is reloaded.
/// </summary>
public delegate void ChangePaletteHandler();

public class ExtrasMenu : MonoBehaviour
{
    private static ExtrasMenu inst;

    public int userTotalLevelStars;
    public Transform scrollContent;
    public tk2dUIScrollableArea scrollArea;
    List<MenuColourPalleteButton> menuColourButtons = new List<MenuColourPalleteButton>();
    public UnityEngine.UI.Text starAmount;

    public event ChangePaletteHandler changePaletteHandler;

    public static ExtrasMenu Instance()
    {
        return inst;
    }
    protected virtual void OnChangePalette()
    {
        if (changePaletteHandler != null)
        {
            changePaletteHandler();
        }
    }
    
	void Awake ()
    {
        inst = this;

        userTotalLevelStars = 0;
        for(int i = 0;i < PuzzleSelect.playableLevels;i++)
        {
            // Keys run from PuzzleLevelStars1 to PuzzleLevelStarsN for N playable levels; missing
            // keys add 0.
            userTotalLevelStars += PlayerPrefs.GetInt("PuzzleLevelStars" + (i + 1));
        }

        starAmount.text = userTotalLevelStars.ToString();
	}

    void Start()
    {
        int currentColourUser = PlayerPrefs.GetInt("ColourPalette", 0);
        // Creates colourPaletteAmount - 1 buttons; row i sits at y = -0.05 - 0.25i, so the third
        // row (i = 2) is at -0.55.
        for (int i = 0; i < ColourPalette.Instance().colourPaletteAmount - 1; i++)
        {
            GameObject newMenuButton = (GameObject)Instantiate(Resources.Load("ColourPaletteButton"));
            newMenuButton.transform.parent = scrollContent;
            newMenuButton.transform.localPosition = new Vector3(0.45f, -0.05f - (i * 0.25f), -0.14f);
            newMenuButton.transform.localScale = new Vector3(0.13f, 0.09f, 0.13f);

            MenuColourPalleteButton thisButton = newMenuButton.GetComponent<MenuColourPalleteButton>();
            menuColourButtons.Add(thisButton);
            // buttonID is set before the button's own Start reads it to look up its unlock
            // threshold.
            newMenuButton.GetComponent<GenericButton>().buttonID = i;
            
            thisButton.SelectPalette(currentColourUser == i);
            thisButton.SetupColourButton(i);
        }

        // Adds 0.065 of padding beyond the measured content.
        scrollArea.ContentLength = scrollArea.MeasureContentLength() + 0.065f;
    }

    public void ChangePalette()
    {
        ColourPalette.Instance().LoadCurrentFromFile();
        // Raised after the reload so listeners read the new colours.
        OnChangePalette();

        ColourPalette.Instance().UpdateCameraColours();
    }

    public void UnSelectAll()
    {
        for(int i = 0;i < menuColourButtons.Count;i++)
        {
            menuColourButtons[i].SelectPalette(false);
        }
    }

    void OnEnable()
    {
        int currentColourUser = PlayerPrefs.GetInt("ColourPalette", 0);
        // On the first enable the list is still empty, because OnEnable runs before Start fills
        // it.
        for (int i = 0; i < menuColourButtons.Count; i++)
        {
            menuColourButtons[i].SelectPalette(currentColourUser == i);
        }
    }
}
