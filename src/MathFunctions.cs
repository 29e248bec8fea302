/*
 * Static helpers for a shared, advancing seeded random sequence, for converting grid coordinates
 * to array indices, for mapping world positions onto a nav map and for finding tagged children.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MathFunctions  
{
	/// <summary>
	/// Shared counter that seeds each draw. Setting it restarts a repeatable sequence.
	/// </summary>
	public static int seedAmount = 0;

	/// <summary>
	/// Generates random seed, but makes sure a new seed is generated everytime
	/// </summary>
	/// <returns>The seeded unquie.</returns>
	/// <param name="min">Minimum.</param>
	/// <param name="max">Max.</param>
	public static int RandomSeededUnquie(int min, int max)
	{
		seedAmount ++;

		if(seedAmount > 100000)
			seedAmount = 0;

		return MathFunctions.RandomSeeded(seedAmount, min, max);
	}

	//Random Range Seeded
	public static int RandomSeeded(int min, int max)
	{
		return RandomSeeded(7, min, max);
	}

	public static int RandomSeeded(int seed, int min, int max)
	{
		// Next(min, max) never returns max.
		return new System.Random(seed).Next(min, max);
	}

	public static int CoordToArray(int x, int y, int width)
	{
		// Row-major index: with width 4, the cell (1, 2) gives 4 * 2 + 1 = 9.
		return width * y + x;
	}

	public static Vector3 WorldToNavMapSpace(float navMapSize, float spriteSize, float zDepth, Vector3 worldPos)
	{
		// Scales by navMapSize / tileWidth, offsets x and z by spriteSize, moves the world z into
		// y, then clamps x and y into [spriteSize, navMapSize].
		Vector3 navMapPosition = (worldPos / MapController.Instance().tileWidth ) * navMapSize;

		navMapPosition = navMapPosition + new Vector3(spriteSize, 0, spriteSize);
		navMapPosition.y = navMapPosition.z;
		navMapPosition.z = zDepth;

		navMapPosition = new Vector3(Mathf.Clamp(navMapPosition.x, spriteSize, navMapSize),
			Mathf.Clamp(navMapPosition.y, spriteSize, navMapSize),
			navMapPosition.z);

		return navMapPosition;
	}

	public static Transform[] GetChildrenWithTag(Transform parent, string tag)
	{
		List<Transform> children = new List<Transform> ();

		foreach(Transform child in parent)
		{
			if(child.tag == tag)
			{
				children.Add(child);
			}
		}

		return children.ToArray();
	}
}
