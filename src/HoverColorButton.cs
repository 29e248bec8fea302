/*
 * Tints the object's tk2dSprite pale green while its GenericButton reports hover, and sets it back
 * to white otherwise, overwriting the sprite colour every frame.
 */
using UnityEngine;

public class HoverColorButton : MonoBehaviour
{
    GenericButton genericButton;
    tk2dSprite buttonSprite;

    void Awake()
    {
        genericButton = GetComponent<GenericButton>();
        buttonSprite = GetComponent<tk2dSprite>();
    }

    // Update is called once per frame
    void Update()
    {
        if (genericButton.isHovering)
        {
            buttonSprite.color = new Color(0.9f, 1.0f, 0.9f);
        }
        else
        {
            buttonSprite.color = Color.white;
        }
    }
}
