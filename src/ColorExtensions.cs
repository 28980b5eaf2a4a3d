/*
 * Returns the color's RGB hex digits from ColorUtility, without alpha or a leading '#'.
 */
using UnityEngine;

public static class ColorExtensions {

	[System.Obsolete("ColorExtensions is obsolete. Use built-in ColorUtility instead")]
	public static string ToHexString(this Color color) {
		return ColorUtility.ToHtmlStringRGB(color);
	}
}
