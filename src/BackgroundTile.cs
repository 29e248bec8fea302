/*
 * Tints a tk2d background sprite and its shadow sprite with a softened palette colour. When
 * randomColourID is set, Start picks the colour at random. Alpha is set to alphaLevel before the
 * HSB conversion, saturation is scaled by saturateLevel, and the shadow gets the same colour at
 * 80% brightness.
 */
using UnityEngine;

public class BackgroundTile : MonoBehaviour
{
	private tk2dSprite tileSprite;
	public tk2dSprite shadowSprite;
	public float alphaLevel = 0.15f;
	public float saturateLevel = 0.5f;
	public bool randomColourID = true;
	
	void Awake()
	{
		tileSprite = GetComponent<tk2dSprite>();
	}

	void Start()
	{
		if (randomColourID == true)
		{
			Color[] paletteData = ColourPalette.Instance().paletteColours;
			GenerateTile(UnityEngine.Random.Range(0, paletteData.Length));
		}
	}
	
	public void GenerateTile(int colourID)
	{
		Color[] paletteData = ColourPalette.Instance().paletteColours;
		Color currentColour = paletteData[colourID];
		currentColour.a = alphaLevel;
		HSBColor convertedColour = new HSBColor(currentColour);
		
		convertedColour.s *= saturateLevel;
		
		tileSprite.color = convertedColour.ToColor();
		
		convertedColour.b *= 0.8f;
		shadowSprite.color = convertedColour.ToColor();
	}
	
	void Update()
	{
	}
}
