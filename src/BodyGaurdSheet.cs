/*
 * Serializable data for one bodyguard: index (-1 by default), weapon, appearance and spawned flag.
 */
using UnityEngine;
using System;

[Serializable]
public class BodyGaurdSheet
{
    public BodyGaurdSheet()
    {
        
    }

    public int BodyGaurdIndex = -1;

    public EnemyWeaponType WeaponType;

    public int Appearance;

    public bool Spawned;
}
