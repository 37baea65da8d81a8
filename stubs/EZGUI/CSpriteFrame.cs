// Stand-in for EZ GUI's CSpriteFrame: one frame of a sprite in its atlas (UVs and trim offsets).
using System;
using UnityEngine;

[Serializable]
public class CSpriteFrame
{
	public Rect uvs = new Rect(0f, 0f, 1f, 1f);
	public Vector2 scaleFactor = new Vector2(0.5f, 0.5f);
	public Vector2 topLeftOffset = new Vector2(-1f, 1f);
	public Vector2 bottomRightOffset = new Vector2(1f, -1f);
}
