/*
 * Drives the sprite's alpha along animCurve for one second each time StartFlash enables the
 * component, then disables itself until the next call.
 */
using UnityEngine;

public class Flash : MonoBehaviour {

	public AnimationCurve animCurve;
	private float flashTime;
	private tk2dSprite flashSprite;

	private void Start () {
		flashSprite = GetComponent<tk2dSprite>();
	}
	
	public void StartFlash () {
		enabled = true;
	}

	private void Update () {
		flashTime += Time.deltaTime;
		if (flashTime >= 1f) {
			flashTime = 0f;
			enabled = false;
		}
		flashSprite.color = new Color (flashSprite.color.r, flashSprite.color.g, flashSprite.color.b, animCurve.Evaluate(flashTime));
	}

}
