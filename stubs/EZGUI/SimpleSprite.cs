// Stand-in for EZ GUI's SimpleSprite: a single-image sprite, with this project's OnIgnoreInitialize (Awake and Start do nothing while it is set).
using UnityEngine;

public class SimpleSprite : SpriteRoot
{
	// This project's own addition: the owner sets pixelDimensions first, clears this and calls Awake and Start itself.
	public bool OnIgnoreInitialize;

	public override void Awake()
	{
		if (OnIgnoreInitialize)
			return;
		base.Awake();
	}

	// The sprite takes its pixel size (one unit per pixel) when pixelDimensions are known.
	public override void Start()
	{
		if (OnIgnoreInitialize)
			return;
		if (pixelDimensions.x > 0f && pixelDimensions.y > 0f)
			SetSize(pixelDimensions.x, pixelDimensions.y);
		base.Start();
	}
}
