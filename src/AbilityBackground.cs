/*
 * Serializable container holding a PackedSprite array for Unity to store.
 */
using UnityEngine;

[System.Serializable]
public class AbilityBackground{
    public PackedSprite[] PS_BG;

    /// <summary>
    /// Leaves PS_BG null until assigned or filled by deserialization.
    /// </summary>
    public AbilityBackground() {}
}
