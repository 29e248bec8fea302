/*
 * Floats a decorative object upward at speed units per second. Once its local y reaches maxY, it
 * wraps to -maxY, calls GenerateRotate on its Rotate component, and picks a new uniform scale
 * between minMaxSize.x and minMaxSize.y.
 */
using UnityEngine;
using System;

public class CubeMover : MonoBehaviour
{
	public Vector2 minMaxSize;
	public float speed = 1f;
	public float maxY = 5f;
	private Rotate rotate;
	
	void Start()
	{
		rotate = GetComponent<Rotate>();
		
		float size = UnityEngine.Random.Range(minMaxSize.x, minMaxSize.y);
		transform.localScale = new Vector3(size, size, size);
	}
	
	void Update()
	{
		transform.localPosition += new Vector3(0f, speed*Time.deltaTime, 0f);
		
		if (transform.localPosition.y >= maxY)
		{
			transform.localPosition = new Vector3(transform.localPosition.x, -maxY, transform.localPosition.z);
			
			rotate.GenerateRotate();
			
			float size = UnityEngine.Random.Range(minMaxSize.x, minMaxSize.y);
			transform.localScale = new Vector3(size, size, size);
		}
	}
}
