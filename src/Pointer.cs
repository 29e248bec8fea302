/*
 * Hides the system cursor and each frame moves this sprite to the mouse's world position at a
 * fixed depth. It shows the "Pointer" sprite while the left button is up.
 */
using UnityEngine;

public class Pointer : MonoBehaviour 
{
	//Public
	public Camera cameraMain;
	public tk2dSprite tk2dSprite;

	void Start()
	{
		Cursor.visible = false;
	}

	void Update () 
	{
		Vector3 pointerPos = cameraMain.ScreenToWorldPoint(Input.mousePosition);
		transform.position = new Vector3(pointerPos.x, pointerPos.y, 0.48f);

		if(Input.GetMouseButton(0))
		{
		} else
		{
			this.tk2dSprite.SetSprite("Pointer");
		}
	}
}
