using UnityEngine;

public class AspectScaler : MonoBehaviour 
{
	public AnimationCurve animCurve;

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		float aspect = (float)Screen.height / (float)Screen.width;
		float scaleAmount = Mathf.Clamp((aspect - 1) , 0, 1);
		scaleAmount = animCurve.Evaluate(scaleAmount);
		transform.localScale = new Vector3(scaleAmount, scaleAmount, 1f);
	}
}
