// Stand-in for EZ GUI's UIStateToggleBtn: a button that steps through its states on each tap; the state is also its current animation.
using UnityEngine;

public class UIStateToggleBtn : AutoSpriteControlBase
{
	protected int curStateIndex;

	public int StateNum
	{
		get { return curStateIndex; }
	}

	// One state per animation, and at least two (on and off) when the sprite has none.
	public int StateCount
	{
		get { return (animations != null && animations.Length > 2) ? animations.Length : 2; }
	}

	public void SetToggleState(int s)
	{
		if (s < 0 || s >= StateCount)
			return;
		curStateIndex = s;
		PlayAnim(s);
	}

	public void ToggleState()
	{
		SetToggleState((curStateIndex + 1) % StateCount);
	}

	protected override void OnTap()
	{
		ToggleState();
		ValueChanged();
		InvokeMethod();
	}
}
