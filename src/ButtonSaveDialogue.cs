/*
 * Runs the editor's save dialogue as a scene-wide singleton. On enable it shows the star move
 * targets when the level is finished, or a prompt to play it otherwise. On release it saves to a
 * new file, hands an existing name to the overwrite dialogue, or switches back to play mode.
 */
using UnityEngine;
using System.IO;

public class ButtonSaveDialogue : MonoBehaviour
{
    private static ButtonSaveDialogue inst;

    public UnityEngine.UI.Text saveNameText;
    public DialogueBox saveDialgue;
    public ButtonOverwriteDialogue overwriteDialogue;
    public GenericButton saveLevel;
    public UnityEngine.UI.Text saveLevelButtonText;
    public UnityEngine.UI.Text infomationText;

    public static ButtonSaveDialogue Instance()
    {
        return inst;
    }

    /// <summary>
    /// Set in Awake so Instance() is ready for other scripts' Start calls.
    /// </summary>
    private void Awake()
    {
        inst = this;
    }
    
	void Start ()
    {
        saveLevel.releaseHandler += SaveLevel;
    }

    private void OnEnable()
    {
        if (MapController.Instance().FinishedLevel())
        {
            saveLevelButtonText.text = "SAVE";
            // Index 2 holds the three-star target and index 0 the one-star target.
            infomationText.text = "3 STAR: " + MapController.Instance().editorStarMovesAmount[2].ToString() + System.Environment.NewLine
                + "2 STAR: " + MapController.Instance().editorStarMovesAmount[1].ToString() + System.Environment.NewLine
                + "1 STAR: " + MapController.Instance().editorStarMovesAmount[0].ToString() + System.Environment.NewLine;
        }
        else
        {
            saveLevelButtonText.text = "PLAY";
            infomationText.text = "YOU MUST COMPLETE THE LEVEL BEFORE SAVING IT.";
        }
    }
    
    void SaveLevel(int buttonID)
    {
        if (MapController.Instance().FinishedLevel())
        {
            string path = Application.persistentDataPath + "/CustomLevels/";

            if (!File.Exists(path + saveNameText.text + ".txt"))
            {
                MapController.Instance().SaveLevel(saveNameText.text);
            }
            else
            {
                saveDialgue.FinishBox(false);
                overwriteDialogue.SetupSaveLevel(saveNameText.text);
            }
        }
        else
        {
            // For an unfinished level the button reads PLAY, so it returns to the game state
            // instead of saving.
            PuzzleGameController.Instance().ChangeGameState(true);
        }
        saveDialgue.FinishBox(false);
    }

    // Update is called once per frame
    void Update ()
    {
	}
}
