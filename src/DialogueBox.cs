/*
 * Slides a dialogue panel in from the right and out to the left, keeping at most one box open
 * through the static currentDialogueBox. Opening a box finishes the previous one, and finishing
 * can chain to nextBox.
 */
using UnityEngine;

public class DialogueBox : MonoBehaviour
{
    public static DialogueBox currentDialogueBox;

    public bool isFinished;

    public GameObject nextBox;

    public GenericButton[] closeDialogueButtons;

    void OnEnable()
    {
        transform.localPosition = new Vector3(13.5f, 0.0f, -0.14f);
        for(int i = 0;i < closeDialogueButtons.Length;i++)
        {
            // Removing before adding keeps one subscription per button across repeated enables.
            closeDialogueButtons[i].clickHandler -= CloseFinish;
            closeDialogueButtons[i].clickHandler += CloseFinish;
        }
    }

    public void CloseFinish(int buttonID)
    {
        FinishBox(true);
    }

    public void FinishBox(bool showNext)
    {
        currentDialogueBox = null;
        isFinished = true;
        if(nextBox != null && showNext)
        {
            nextBox.GetComponent<DialogueBox>().OpenBox();
        }
    }

    public void OpenBox()
    {
        if(currentDialogueBox != null)
        {
            if(Tutorial.Instance().inTutorial)
            {
                Tutorial.Instance().inTutorial = false;
            }
            currentDialogueBox.FinishBox(false);
        }
        // Update uses isFinished to pick the slide: false stops the box at x=0, true keeps it
        // moving left.
        isFinished = false;
        gameObject.SetActive(true);
        currentDialogueBox = this;
    }

    void Update()
    {
        if(isFinished)
        {
            // At 20 units per second, entry from 13.5 to 0 takes about 0.68 s, and exit from 0
            // down to -13 takes about 0.65 s, at which point the box is deactivated.
            transform.localPosition -= new Vector3(20.0f * Time.deltaTime, 0.0f, 0.0f);
            transform.localPosition = new Vector3(Mathf.Clamp(transform.localPosition.x, -13.5f, 0.0f), 0.0f, -0.14f);
            if(transform.localPosition.x <= -13.0f)
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            transform.localPosition -= new Vector3(20.0f * Time.deltaTime, 0.0f, 0.0f);
            transform.localPosition = new Vector3(Mathf.Clamp(transform.localPosition.x, 0.0f, 13.5f), 0.0f, -0.14f);
        }
    }
}
