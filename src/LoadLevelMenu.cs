/*
 * Lists saved custom levels while enabled. Each enable reads the files in
 * persistentDataPath/CustomLevels, spawns one LoadLevelElement per file into a scroll area, and
 * registers each load button as a close button of the dialogue. Each disable destroys the spawned
 * rows, so the next enable rebuilds them from disk.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class LoadLevelMenu : MonoBehaviour
{
    private static LoadLevelMenu inst;

    public Transform scrollContent;
    public tk2dUIScrollableArea scrollArea;
    List<LoadLevelElement> loadLevelElements = new List<LoadLevelElement>();
    public GameObject noLevelMessage;
    public GenericButton closeButton;
    public DialogueBox dialogueBox;
    public ButtonDeleteLevelDialgue deleteLevelDialogue;

    public static LoadLevelMenu Instance()
    {
        return inst;
    }

    private void Awake()
    {
        inst = this;
    }

    // Use this for initialization
    void Start ()
    {
        
	}

    void OnDisable()
    {
        foreach (Transform child in scrollContent)
        {
            Destroy(child.gameObject);
        }
    }

    void OnEnable()
    {
        // Get Custom Levels
        string path = Application.persistentDataPath + "/CustomLevels/";      

        // Creates the folder if it is absent, so GetFiles does not fail on first run.
        Directory.CreateDirectory(path);
        string[] allCustomLevels = Directory.GetFiles(path);

        if(dialogueBox != null)
        {
            // Slot 0 is the close button and slots 1..n are the load buttons, so loading a level
            // also closes the box.
            dialogueBox.closeDialogueButtons = new GenericButton[allCustomLevels.Length + 1];
            dialogueBox.closeDialogueButtons[0] = closeButton;
        }

        // The empty-list message shows only when no files were found.
        noLevelMessage.SetActive(allCustomLevels.Length > 0 ? false:true);

        for(int i = 0;i < allCustomLevels.Length;i++)
        {
            GameObject newMenuButton = (GameObject)Instantiate(Resources.Load("LoadLevelEditor"));
            newMenuButton.transform.parent = scrollContent;
            newMenuButton.transform.localPosition = new Vector3(0.45f, -0.05f - (i * 0.25f), 0.318f);
            newMenuButton.transform.localScale = new Vector3(0.13f, 0.09f, 0.13f);

            LoadLevelElement thisButton = newMenuButton.GetComponent<LoadLevelElement>();
            loadLevelElements.Add(thisButton);
            thisButton.GetComponentInChildren<GenericButton>().buttonID = i;

            // Takes the part after the last '/' and before the first '.', so
            // ".../CustomLevels/castle.txt" gives "castle".
            string[] levelSplit = allCustomLevels[i].Split("/"[0]);
            string[] levelRemovedext = levelSplit[levelSplit.Length -1].Split("."[0]);
            string levelName = levelRemovedext[0];

            System.DateTime lastEdit = File.GetLastWriteTime(allCustomLevels[i]);

            // The date shows as day/month/year without zero padding.
            thisButton.SetupElement(levelName, lastEdit.Day.ToString() + "/" + lastEdit.Month.ToString() + "/" + lastEdit.Year.ToString());

            if(dialogueBox != null)
            {
                dialogueBox.closeDialogueButtons[i + 1] = thisButton.loadButton;
            }
        }

        scrollArea.ContentLength = scrollArea.MeasureContentLength() + 0.065f;
    }
}
