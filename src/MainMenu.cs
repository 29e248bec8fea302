/*
 * Shows the saved score and combo on the main menu, hiding the score when it is zero or less. It
 * also reveals a notice when PuzzleLevelTile.CheatEnabled is on.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public UnityEngine.UI.Text scoreText;
    public UnityEngine.UI.Text cheatEnabledText;

    // Use this for initialization
    void Start ()
    {
        int savedScore = PlayerPrefs.GetInt("Score");
        int combo = PlayerPrefs.GetInt("Combo");

        if(savedScore <= 0)
        {
            scoreText.gameObject.SetActive(false);
        }

        // N0 adds group separators, so 12345 and 3 show as "12,345 (3x)" in cultures using commas.
        scoreText.text = savedScore.ToString("N0") + " (" + combo.ToString("N0") + "x)";

        if (PuzzleLevelTile.CheatEnabled)
        {
            cheatEnabledText.gameObject.SetActive(true);
        }
    }
}
