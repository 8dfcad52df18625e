// Stand-in for the ColorHSV helper (outside code): an HSV colour, hue in degrees, turned into a Color by the NuGet package ColorHelper.
using UnityEngine;

public class ColorHSV
{
	float h;
	float s;
	float v;

	public ColorHSV(float h, float s, float v)
	{
		this.h = h;
		this.s = s;
		this.v = v;
	}

	// ColorHelper works in whole degrees and percents.
	public Color ToColor()
	{
		int hue = (int)System.Math.Round(Mathf.Repeat(h, 360f)) % 360;
		byte saturation = (byte)System.Math.Round(Mathf.Clamp01(s) * 100f);
		byte value = (byte)System.Math.Round(Mathf.Clamp01(v) * 100f);
		ColorHelper.RGB rgb = ColorHelper.ColorConverter.HsvToRgb(new ColorHelper.HSV(hue, saturation, value));
		return new Color(rgb.R / 255f, rgb.G / 255f, rgb.B / 255f, 1f);
	}
}
