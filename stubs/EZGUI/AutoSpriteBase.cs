// Stand-in for EZ GUI's AutoSpriteBase: a sprite with a list of UV animations; PlayAnim records which one is current (no frames are stepped).
using UnityEngine;

public class AutoSpriteBase : SpriteBase
{
	public UVAnimation[] animations = new UVAnimation[0];
	public bool playAnimOnStart;
	public int defaultAnim;

	protected int curAnimIndex;
	protected UVAnimation curAnim;
	protected bool animPlayed;

	public int CurAnimIndex
	{
		get { return curAnimIndex; }
	}

	public override void Start()
	{
		if (playAnimOnStart && !animPlayed && animations != null && defaultAnim >= 0 && defaultAnim < animations.Length)
			PlayAnim(defaultAnim);
		base.Start();
	}

	// The index is kept even when the sprite has no such animation (a blank placeholder has none).
	public void PlayAnim(int index)
	{
		if (index < 0)
			return;
		curAnimIndex = index;
		curAnim = (animations != null && index < animations.Length) ? animations[index] : null;
		animPlayed = true;
	}

	public void PlayAnim(string name)
	{
		if (animations == null)
			return;
		for (int i = 0; i < animations.Length; ++i)
		{
			if (animations[i] != null && animations[i].name == name)
			{
				PlayAnim(i);
				return;
			}
		}
	}
}
