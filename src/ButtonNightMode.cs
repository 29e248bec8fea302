/*
 * Switches between a night look and a day look. It applies the saved mode on start, then flips,
 * saves and reapplies it on each release, setting the tint of the listed text meshes, its own
 * label and the main camera background. Start and NightButton apply identical colours, so a change
 * to one branch must be copied to the other.
 */
using UnityEngine;

[RequireComponent(typeof (GenericButton))]
public class ButtonNightMode : MonoBehaviour
{
    public bool nightMode;
    public tk2dTextMesh[] nightModeText;
    private tk2dTextMesh nightText;

    // Use this for initialization
    void Start()
    {
        // The label is this object's own tk2dTextMesh, so the button must carry one.
        nightText = GetComponent<tk2dTextMesh>();
        GetComponent<GenericButton>().releaseHandler += NightButton;
        // A stored 0, which is also the default when nothing is saved, means night mode.
        nightMode = PlayerPrefs.GetInt("NightMode", 0) == 0 ? true : false;
        if (nightMode)
        {
            for (int i = 0; i < nightModeText.Length; i++)
            {
                // Only RGB changes; each mesh keeps its own alpha.
                nightModeText[i].color = new Color(1.0f, 1.0f, 1.0f, nightModeText[i].color.a);
            }
            nightText.text = "NIGHT MODE";
            Camera.main.backgroundColor = new Color(0.15f, 0.15f, 0.15f, 1.0f);
        }
        else
        {
            for (int i = 0; i < nightModeText.Length; i++)
            {
                nightModeText[i].color = new Color(0.4f, 0.4f, 0.4f, nightModeText[i].color.a);
            }
            nightText.text = "DAY MODE";
            Camera.main.backgroundColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
    }

    void NightButton(int buttonID)
    {
        nightMode = !nightMode;
        // Uses the same mapping that Start reads: night stores 0, day stores 1.
        PlayerPrefs.SetInt("NightMode", nightMode == true ? 0 : 1);
        PlayerPrefs.Save();

        if (nightMode)
        {
            for (int i = 0; i < nightModeText.Length; i++)
            {
                nightModeText[i].color = new Color(1.0f, 1.0f, 1.0f, nightModeText[i].color.a);
            }
            nightText.text = "NIGHT MODE";
            Camera.main.backgroundColor = new Color(0.15f, 0.15f, 0.15f, 1.0f);
        }
        else
        {
            for (int i = 0; i < nightModeText.Length; i++)
            {
                nightModeText[i].color = new Color(0.4f, 0.4f, 0.4f, nightModeText[i].color.a);
            }
            nightText.text = "DAY MODE";
            Camera.main.backgroundColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
