// Stand-in for EZ GUI's UIProgressBar: a bar that keeps its Value in 0..1.
using UnityEngine;

public class UIProgressBar : AutoSpriteControlBase
{
	protected float m_value;

	public float Value
	{
		get { return m_value; }
		set { m_value = Mathf.Clamp01(value); }
	}
}
