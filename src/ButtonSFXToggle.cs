/*
 * Drives a sound-effects on/off switch the same way as the music switch. A release flips the
 * stored playSFX value, stopping effects when turning them off, then redraws the knob and label.
 */
using UnityEngine;

[RequireComponent(typeof (GenericButton))]
public class ButtonSFXToggle : MonoBehaviour
{
    public Transform toggleButton;
    public UnityEngine.UI.Text toggleButtonText;

    // Use this for initialization
    void Start()
    {
        GetComponent<GenericButton>().releaseHandler += Toggle;
        UpdateToggle();
    }

    void UpdateToggle()
    {
        // 0 means effects are on: knob left with "ON"; any other value puts it right with "OFF".
        if (AudioController.Instance().playSFX == 0)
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
        if (AudioController.Instance().playSFX == 1)
        {
            AudioController.Instance().SaveSFXToggle(0);
        }
        else
        {
            AudioController.Instance().SaveSFXToggle(1);
            AudioController.Instance().StopSFX();
        }
        UpdateToggle();
    }
}
