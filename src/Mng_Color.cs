using UnityEngine;

/// <summary>
/// Text colours shared by several screens.
/// </summary>
public static class Mng_Color
{
	/// <summary>
	/// Colour of a rune's name (its category) in the rune lists; empty slots use white instead.
	/// </summary>
	public static Color GetColorTextRuneCategory()
	{
		return Supporter.GetColorFromInteger(255, 198, 0, 255);
	}
}
