/*
 * Popup type with an empty body, adding nothing to Popup_Parent.
 */
using UnityEngine;

public class Popup_ComposeWeaponPart : Popup_Parent
{
}
