/*
 * Pulses the object's uniform scale with the loudness of the mixed audio output. Each frame it
 * sums the absolute values of detail samples and eases the scale 10% of the way toward that sum
 * times amplitude times 0.1, plus the starting y scale.
 */
using System;
using UnityEngine;
public class MusicScaler : MonoBehaviour
{
	public AudioSource music;
	public int detail = 500;
	public float minValue = 1;
	public float amplitude = 0.1f;
	private Vector3 startScale;

	void Start ()
	{
		startScale = transform.localScale;
	}

	void Update ()
	{
		float[] data = new float[this.detail];		
		AudioListener.GetOutputData (data, 0);

		float total = 0f;
		for (int i = 0; i < data.Length; i++)
		{
			total += Math.Abs (data[i]);
		}		

		float lerpValue = total * amplitude * 0.1f + startScale.y;
		transform.localScale = Vector3.Lerp (transform.localScale, new Vector3 (lerpValue,lerpValue,lerpValue), 0.1f);
	}
}
