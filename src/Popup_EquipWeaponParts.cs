/*
 * Declares a popup that adds nothing to what Popup_Parent provides.
 */
using UnityEngine;

public class Popup_EquipWeaponParts : Popup_Parent
{
}
