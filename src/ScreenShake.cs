/*
 * Shakes the object it is attached to. Each ShakeScreen call adds a random offset of up to
 * forceAmount per axis. Update eases the position toward that offset while shakeTime climbs past
 * 0.2, then clears it and eases back to the origin as shakeTime falls.
 */
using UnityEngine;

public class ScreenShake : MonoBehaviour 
{
	//Public
	public float forceAmount = 2f;
	public float maxCameraPos = 2f;

	//Private
	Vector3 currentForce = new Vector3();
	float shakeTime = 0;

	// Use this for initialization
	void Start () 
	{

	}

	public void ShakeScreen()
	{
		currentForce += new Vector3(Random.Range(-forceAmount, forceAmount),
			Random.Range(-forceAmount, forceAmount), 0);
	}

	// Update is called once per frame
	void Update () 
	{
		// shakeTime is the lerp weight, so the pull strengthens as it rises and weakens as it
		// falls.
		transform.localPosition = Vector3.Lerp(transform.localPosition, currentForce, shakeTime);

		//Asymetric Lerping
		if(shakeTime <= 0.2f)
		{
			shakeTime += Time.deltaTime;
		} else
		{
			shakeTime -= Time.deltaTime;
			currentForce = Vector3.zero;
		}	

		shakeTime = Mathf.Clamp(shakeTime, 0, 1);
	}
}
