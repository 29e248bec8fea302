/*
 * Converts world positions to tile coordinates by taking x and z and dropping height. It then
 * turns those coordinates into a flat array index using the map's tile width.
 */
using UnityEngine;

///<summary>
///Class with functions to manipulate tile positions
///</summary>
public class TileFunctions { 
	///<summary>
	///Get the array ID from a tile world position
	///</summary>
	public static int GetArrayIDFromWorldPos (Vector3 worldPos)
	{
		Vector2 tilePos = GetTilePosFromWorldPos (worldPos);
		return GetArrayIDFromTilePos (tilePos);
	}

	///<summary>
	///Get the array ID from a tile position
	///</summary>
	public static int GetArrayIDFromTilePos (Vector2 tilePos)
	{
		// The casts truncate toward zero, so tile (3.7, 2.2) becomes column 3, row 2.
		return MathFunctions.CoordToArray ((int)tilePos.x, (int)tilePos.y, MapController.Instance ().tileWidth);
	}

	///<summary>
	///Get a tile position from a world position
	///</summary>
	public static Vector2 GetTilePosFromWorldPos (Vector3 worldPos)
	{
		return new Vector2 (worldPos.x, worldPos.z);
	}
}
