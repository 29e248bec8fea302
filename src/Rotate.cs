/*
 * Spins the object at a random rate per axis, each between -rotateSpeed and rotateSpeed degrees
 * per second. GenerateRotate picks new rates.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
	public Vector3 rotateAmount;
	public float rotateSpeed = 2f;
	void Start ()
	{
		GenerateRotate ();
	}

	public void GenerateRotate ()
	{
		rotateAmount = new Vector3 (Random.Range (-1f,1f), Random.Range (-1f,1f), Random.Range (-1f,1f));
	}

	void Update ()
	{
		transform.localEulerAngles += rotateAmount * rotateSpeed * Time.deltaTime;
	}
}
