/*
 * A popup type with no members of its own; all of its behaviour comes from MessageBox_Parent.
 */
using UnityEngine;

public class MessageBox_ModifyPlayerName : MessageBox_Parent
{
}
