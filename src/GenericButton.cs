/*
 * Turns a collider tagged MenuButton into a mouse-driven button. Each frame it raycasts from the
 * main camera through the cursor and tracks hover. It raises click on press, release on let-go
 * after a press on the same button, and repeated hold events, while scaling the object as
 * feedback. Subscribers receive this button's buttonID.
 */
using UnityEngine;

public delegate void ClickEventHandler(int buttonID);
public delegate void ReleaseEventHandler(int buttonID);
public delegate void HoldEventHandler(int buttonID);

public class GenericButton : MonoBehaviour
{
    /// <summary>
    /// Seconds between hold events; 0 turns holding off.
    /// </summary>
    public float totalHoldTime;
    public int buttonID;

    Camera hudCamera;
    float holdTime;
    
    [HideInInspector]
    public bool isHovering;
    /// <summary>
    /// True from a press on this button until the next mouse-up, so release fires only for presses
    /// that began here.
    /// </summary>
    bool clickedButton;
    public bool scaleAnimateSelect = true;
    public bool playHoverSounds = true;

    [HideInInspector]
    public Vector3 initalScale;

    public event ClickEventHandler clickHandler;
    public event ReleaseEventHandler releaseHandler;
    public event HoldEventHandler holdHandler;

    protected virtual void OnClickButton(int buttonID)
    {
        if (clickHandler != null)
        {
            clickHandler(buttonID);
        }
    }

    protected virtual void OnReleaseButton(int buttonID)
    {
        if (releaseHandler != null)
        {
            releaseHandler(buttonID);
        }
    }

    protected virtual void OnHoldButton(int buttonID)
    {
        if (holdHandler != null)
        {
            holdHandler(buttonID);
        }
    }

	// Use this for initialization
	void Awake()
    {
    }

    void Start()
    {
        hudCamera = Camera.main;
        // The resting scale is captured once in Start; the hover and press scales multiply it.
        initalScale = transform.localScale;
    }

    void OnEnable()
    {
        holdTime = totalHoldTime;
    }

    void OnDisable()
    {
        isHovering = false;
    }
	
	// Update is called once per frame
	void Update ()
    {
        Ray cameraRay = hudCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit cameraHit;
        if (Physics.Raycast(cameraRay, out cameraHit, 50.0f))
        {
            // The nearest hit within 50 units must be this very transform, not just any
            // MenuButton.
            if (cameraHit.transform.tag == "MenuButton" && cameraHit.transform == transform)
            {
                if (!isHovering && playHoverSounds)
                {
                    AudioController.Instance().PlaySound(AudioController.SoundNames.ButtonHover, 0.7f);
                }
                isHovering = true;

                if (Input.GetMouseButtonDown(0))
                {
                    holdTime = totalHoldTime;
                    OnClickButton(buttonID);
                    clickedButton = true;
                    AudioController.Instance().PlaySound(AudioController.SoundNames.ButtonClick, 1.0f);
                }
                else if(Input.GetMouseButtonUp(0) && clickedButton)
                {
                    OnReleaseButton(buttonID);
                }

                if (Input.GetMouseButton(0))
                {
                    // With totalHoldTime 0.5, the first hold event fires after roughly 0.5 s held
                    // over the button, then again about every 0.5 s.
                    if (totalHoldTime != 0.0f)
                    {
                        if (holdTime <= 0.0f)
                        {
                            holdTime = totalHoldTime;
                            OnHoldButton(buttonID);
                        }
                        else
                        {
                            holdTime -= Time.deltaTime;
                        }
                    }
                    if (scaleAnimateSelect)
                    {
                        transform.localScale = initalScale * 1.03f;
                    }
                }
                else
                {
                    // Hover without a press always uses 1.02, whatever scaleAnimateSelect says.
                    transform.localScale = initalScale * 1.02f;
                }
            }
            else
            {
                isHovering = false;
                transform.localScale = initalScale;
            }
        }
        else
        {
            transform.localScale = initalScale;
            isHovering = false;
        }

        // Any mouse-up, over this button or not, ends the tracked press.
        if (Input.GetMouseButtonUp(0))
        {
            clickedButton = false;
        }
    }
}
