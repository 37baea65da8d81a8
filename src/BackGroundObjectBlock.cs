/*
 * Adds three animation fields to BackGroundObject: an int state and two float timers.
 */
using UnityEngine;

public class BackGroundObjectBlock : BackGroundObject
{
    public int AnimState;
    public float AnimDeltaTime;
    public float AnimDelayTime;
}
