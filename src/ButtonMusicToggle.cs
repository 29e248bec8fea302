/*
 * Drives a music on/off switch: a button release flips the stored music setting through
 * AudioController, starts or stops the music, then redraws the switch from the stored value. A
 * stored playMusic of 0 means music is on.
 */
using UnityEngine;

[RequireComponent(typeof (GenericButton))]
public class ButtonMusicToggle : MonoBehaviour
{
    public Transform toggleButton;
    public UnityEngine.UI.Text toggleButtonText;

    // Use this for initialization
    void Start()
    {
        GetComponent<GenericButton>().releaseHandler += Toggle;
        UpdateToggle();
    }

    /// <summary>
    /// The knob sits left with "ON" for 0, and right with "OFF" for any other value.
    /// </summary>
    void UpdateToggle()
    {
        if (AudioController.Instance().playMusic == 0)
        {
            toggleButton.localPosition = new Vector3(-2.5f, 0.0f, -0.13f);
            toggleButtonText.text = "ON";
        }
        else
        {
            toggleButton.localPosition = new Vector3(2.5f, 0.0f, -0.13f);
            toggleButtonText.text = "OFF";
        }
    }

    private void Toggle(int buttonID)
    {
        if (AudioController.Instance().playMusic == 1)
        {
            AudioController.Instance().SaveMusicToggle(0);
            AudioController.Instance().PlayMusic();
        }
        else
        {
            AudioController.Instance().SaveMusicToggle(1);
            AudioController.Instance().StopMusic();
        }
        UpdateToggle();
    }
}
