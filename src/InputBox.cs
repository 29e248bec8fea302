/*
 * Opens the on-screen keyboard on release, seeded with the current label. It writes the finished,
 * uncancelled text back in upper case, keeping only letters, digits and spaces.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class InputBox : MonoBehaviour
{
    public UnityEngine.UI.Text nameTextMesh;
    TouchScreenKeyboard outputKeyboard;

	// Use this for initialization
	void Start ()
    {
        GetComponent<GenericButton>().releaseHandler += LoadKeyboard;
	}
	
    private void LoadKeyboard(int buttonID)
    {
        outputKeyboard = TouchScreenKeyboard.Open(nameTextMesh.text, TouchScreenKeyboardType.NamePhonePad);
    }

    void Update()
    {
        if (outputKeyboard != null && outputKeyboard.done && !outputKeyboard.wasCanceled)
        {
            // For example, "my level-2!" becomes "MY LEVEL2".
            string result = System.Text.RegularExpressions.Regex.Replace(outputKeyboard.text, "[^a-zA-Z0-9 ]", string.Empty);
            nameTextMesh.text = result.ToUpper();
        }
    }
}
