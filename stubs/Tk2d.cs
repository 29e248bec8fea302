// Stand-in for 2D Toolkit (tk2d), which no registry serves: sprites and text meshes only carry
// their sprite name, text and colour (there is no renderer); the progress bar carries its value;
// the scrollable area measures its content's children. Only the members the scripts call.
using System.Linq;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public Color color = Color.white;
	internal string spriteName = "";

	public void SetSprite(string name) => spriteName = name;
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text;
	public Color color = Color.white;
}

public class tk2dUIProgressBar : MonoBehaviour
{
	public float Value { get; set; }
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	public GameObject contentContainer;
	public float ContentLength { get; set; }

	/// <summary>The vertical extent of the content's active children: from the highest to the lowest local y.</summary>
	public float MeasureContentLength()
	{
		var ys = contentContainer.transform.children.Where(c => c.gameObject.activeSelf).Select(c => c.localPosition.y).ToList();
		return ys.Count == 0 ? 0f : ys.Max() - ys.Min();
	}
}
