// Stand-in for EZ GUI's TextureAnim: a named animation as a list of sprite frames, before packing.
using System;
using UnityEngine;

[Serializable]
public class TextureAnim
{
	public string name = "";
	public int loopCycles;
	public float framerate = 15f;
	public CSpriteFrame[] spriteFrames = new CSpriteFrame[0];
}
