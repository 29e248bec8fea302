/*
 * Holds the active colour palette that tiles read through Instance(), and colours both cameras
 * with its background. Palettes come from the Resources text asset ColourPalettes. In play mode,
 * Awake loads the palette whose index is stored under the PlayerPrefs key ColourPalette,
 * defaulting to 0. Instance() returns null until this Awake has run.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ColourPalette : MonoBehaviour
{
	private static ColourPalette inst;
	public Camera mainCamera;
	public Camera blurCamera;
	
	public const int maxColourPalette = 10;
	[SerializeField]
	public int colourPaletteAmount = 0;
	
	[SerializeField]
	public Camera editorCam;
	[SerializeField]
	public string currentPalette = "Name Here";
	[SerializeField]
	public Color backgroundColour = Color.white;
	[SerializeField]
	public Color[] paletteColours = new Color[maxColourPalette];
	
	[SerializeField]
	public List<tk2dSprite> editorPuzzleTiles = new List<tk2dSprite>();
	[SerializeField]
	public List<tk2dSprite> editorPuzzleTilesBack = new List<tk2dSprite>();
	
	[Serializable]
	public class PaletteData
	{
		public string paletteName;
		public Color[] paletteColours;
		public Color backgroundColour;
	}
	
	public static ColourPalette Instance()
	{
		return inst;
	}
	
	void Awake()
	{
		inst = this;
		
		// Outside play mode, the serialized inspector values are kept and only the cameras are
		// recoloured.
		if (Application.isPlaying)
		{
			LoadCurrentFromFile();
		}
		
		UpdateCameraColours();
	}
	
	public void UpdateCameraColours()
	{
		mainCamera.backgroundColor = backgroundColour;
		blurCamera.backgroundColor = backgroundColour;
	}
	
	public void LoadCurrentFromFile()
	{
		// The stored index must be below the number of '@'-separated entries, or indexing
		// paletteLines throws.
		int currentID = PlayerPrefs.GetInt("ColourPalette", 0);
		
		// load from file
		TextAsset asset = Resources.Load("ColourPalettes") as TextAsset;
		// Palettes are separated by '@'. colourPaletteAmount counts the split segments.
		string[] paletteLines = asset.text.Split ("@"[0]);
		colourPaletteAmount = paletteLines.Length;
		
		PaletteData pD = LoadPalette(paletteLines[currentID]);
		currentPalette = pD.paletteName;
		paletteColours = pD.paletteColours;
		backgroundColour = pD.backgroundColour;
	}
	
	public void LoadPaletteCurrent(string lineFromFile)
	{
		PaletteData pData = LoadPalette(lineFromFile);
		currentPalette = pData.paletteName;
		paletteColours = pData.paletteColours;
		backgroundColour = pData.backgroundColour;
	}
	
	public PaletteData LoadPaletteFromID(int colourPaletteID)
	{
		// load from file
		TextAsset asset = Resources.Load("ColourPalettes") as TextAsset;
		string[] paletteLines = asset.text.Split ("@"[0]);
		
		return LoadPalette(paletteLines[colourPaletteID]);
	}
	
	public PaletteData LoadPalette(string lineFromFile)
	{
		PaletteData returnData = new PaletteData();
		
		// A palette entry is '|'-separated: a name, the background as "r,g,b", a colour count n,
		// then n "r,g,b" colours. For example, "A|0,0,0|2|1,0,0|0,1,0" gives two colours.
		string[] colourLines = lineFromFile.Split ("|"[0]);
		
		// set the name
		returnData.paletteName = colourLines[0];
		
		// set the background colour
		string[] backLine = colourLines[1].Split(","[0]);
		// Invariant-culture parsing reads '.' as the decimal point whatever the device locale is.
		returnData.backgroundColour = new Color(float.Parse(backLine[0], CultureInfo.InvariantCulture), float.Parse(backLine[1], CultureInfo.InvariantCulture), float.Parse(backLine[2], CultureInfo.InvariantCulture));
		
		int paletteAmt = int.Parse(colourLines[2], CultureInfo.InvariantCulture);
		returnData.paletteColours = new Color[paletteAmt];
		
		for (int i=0; i<paletteAmt; i++)
		{
			string[] colourData = colourLines[3+i].Split(","[0]);
			
			returnData.paletteColours[i] = new Color(float.Parse(colourData[0], CultureInfo.InvariantCulture), float.Parse(colourData[1], CultureInfo.InvariantCulture), float.Parse(colourData[2], CultureInfo.InvariantCulture));
		}
		
		return returnData;
	}
	
	void Update()
	{
    }
}
