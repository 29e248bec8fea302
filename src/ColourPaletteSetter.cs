/*
 * Tints a tk2d button sprite and its child "Shadow" sprite with a palette colour, using the same
 * softening as the background tiles. A colourID of -1 means pick at random. The first pick is
 * stored, so later refreshes reuse the same index against whichever palette is current. Colours
 * are refreshed on enable and, when an ExtrasMenu exists, whenever its changePaletteHandler fires.
 */
using UnityEngine;

public class ColourPaletteSetter : MonoBehaviour
{
	private tk2dSprite shadowSprite;
	private tk2dSprite buttonSprite;
	
	public float alphaLevel = 0.15f;
	public float saturateLevel = 0.5f;
	[Range(-1, 3)]
	public int colourID = -1;

	void Awake()
	{
		buttonSprite = GetComponent<tk2dSprite>();
		shadowSprite = transform.FindChild("Shadow").GetComponent<tk2dSprite>();
		
		GenerateRandomTile();
		
		// register change event if exists
		if (ExtrasMenu.Instance() != null)
		{
			// The recolour only triggers if ExtrasMenu.Instance() is already set when this Awake
			// runs.
			ExtrasMenu.Instance().changePaletteHandler += new ChangePaletteHandler(UpdateColours);
		}
	}
	
	void OnEnable()
	{
		UpdateColours();
	}
	
	void UpdateColours()
	{
		GenerateRandomTile();
	}
	
	public void GenerateRandomTile()
	{
		Color[] paletteData = ColourPalette.Instance().paletteColours;
		
		if (colourID == -1)
		{
			colourID = UnityEngine.Random.Range(0, paletteData.Length);
		}
		
		GenerateTile(colourID);
	}
	
	public void GenerateTile(int newColourID)
	{
		Color[] paletteData = ColourPalette.Instance().paletteColours;
		Color currentColour = paletteData[newColourID];
		currentColour.a = alphaLevel;
		HSBColor convertedColour = new HSBColor(currentColour);
		
		convertedColour.s *= saturateLevel;
		
		buttonSprite.color = convertedColour.ToColor();
		
		convertedColour.b *= 0.8f;
		shadowSprite.color = convertedColour.ToColor();
	}
	
	public void SetAlpha(float alpha)
	{
		if (buttonSprite == null)
		{
			buttonSprite = GetComponent<tk2dSprite>();
		}
		
		// SetAlpha keeps each sprite's RGB and replaces only its alpha.
		buttonSprite.color = new Color(buttonSprite.color.r, buttonSprite.color.g, buttonSprite.color.b, alpha);
		shadowSprite.color = new Color(shadowSprite.color.r, shadowSprite.color.g, shadowSprite.color.b, alpha);
	}
}
