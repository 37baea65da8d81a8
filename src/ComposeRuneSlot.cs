/*
 * Exposes Show, taking a Rune, and Hide as the slot interface for rune composition.
 */
using UnityEngine;

public class ComposeRuneSlot : MonoBehaviour {
	public void Show(Rune rune)
	{
	}

	public void Hide()
	{
	}
}
