// Stand-in for the community HSBColor struct, which no registry serves: a colour as hue,
// saturation, brightness (all 0..1) and alpha, converted to and from RGB.
using System;
using UnityEngine;

public struct HSBColor
{
	public float h, s, b, a;

	public HSBColor(float h, float s, float b, float a) { this.h = h; this.s = s; this.b = b; this.a = a; }

	public HSBColor(Color c)
	{
		float max = Math.Max(c.r, Math.Max(c.g, c.b)), min = Math.Min(c.r, Math.Min(c.g, c.b)), d = max - min;
		h = 0f;
		if (d > 0f)
		{
			if (max == c.r) h = (c.g - c.b) / d + (c.g < c.b ? 6f : 0f);
			else if (max == c.g) h = (c.b - c.r) / d + 2f;
			else h = (c.r - c.g) / d + 4f;
			h /= 6f;
		}
		s = max > 0f ? d / max : 0f;
		b = max;
		a = c.a;
	}

	public Color ToColor()
	{
		float v = Mathf.Clamp01(b), sat = Mathf.Clamp01(s), hue = (h % 1f + 1f) % 1f * 6f;
		int sector = (int)Math.Floor(hue) % 6;
		float f = hue - (float)Math.Floor(hue), p = v * (1f - sat), q = v * (1f - sat * f), t = v * (1f - sat * (1f - f));
		switch (sector)
		{
			case 0: return new Color(v, t, p, a);
			case 1: return new Color(q, v, p, a);
			case 2: return new Color(p, v, t, a);
			case 3: return new Color(p, q, v, a);
			case 4: return new Color(t, p, v, a);
			default: return new Color(v, p, q, a);
		}
	}
}
