/*
 * Adds two inspector-assigned Transforms, Tf_FirePos and Tf_CasingPos, to an ObjectFBXParent.
 */
using UnityEngine;

public class WeaponFBX : ObjectFBXParent
{
    [SerializeField] public Transform   Tf_FirePos;
    [SerializeField] public Transform   Tf_CasingPos;
}
