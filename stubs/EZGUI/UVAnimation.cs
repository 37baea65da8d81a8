// Stand-in for EZ GUI's UVAnimation: one named animation of a sprite (the element type of AutoSpriteBase.animations).
using System;
using UnityEngine;

[Serializable]
public class UVAnimation
{
	public string name = "";
	public int index;
}
