/*
 * Declares a result popup with no members of its own; closing comes from the inherited Hide.
 */
using UnityEngine;

public class Popup_ResultMission : Popup_ResultParent
{
}
