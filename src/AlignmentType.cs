using UnityEngine;

/// <summary>
/// Specifies the default alignment of GUITexts/GUITextFields.
/// </summary>
public enum AlignmentType
{
	/// <summary>
	/// Values are explicit, so keep each number fixed when adding members, in case they are stored
	/// or compared as integers.
	/// </summary>
	Center = 0,
	Left = 1,
	Right = 2,
}
