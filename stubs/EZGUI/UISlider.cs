// Stand-in for EZ GUI's UISlider: keeps its Value in 0..1 (defaultValue on Start) and a knob that sits at that value; Drag is the host's way to move it.
using UnityEngine;

public class UISlider : AutoSpriteControlBase
{
	public float defaultValue;

	protected float m_value;
	protected UIScrollKnob knob;

	public float Value
	{
		get { return m_value; }
		set
		{
			m_value = Mathf.Clamp01(value);
			UpdateKnob();
		}
	}

	public override void Start()
	{
		if (!Started)
		{
			m_value = Mathf.Clamp01(defaultValue);
			if (knob == null)
			{
				GameObject go = new GameObject(name + " - Knob");
				go.transform.parent = transform;
				go.transform.localPosition = Vector3.zero;
				knob = go.AddComponent<UIScrollKnob>();
				knob.slider = this;
			}
			UpdateKnob();
		}
		base.Start();
	}

	public UIScrollKnob GetKnob()
	{
		return knob;
	}

	// The host's drag of the knob to a value: press, the new value, a drag event, release.
	public bool Drag(float newValue)
	{
		if (!SendInput(POINTER_INFO.INPUT_EVENT.PRESS))
			return false;
		float old = m_value;
		Value = newValue;
		if (m_value != old)
			ValueChanged();
		SendInput(POINTER_INFO.INPUT_EVENT.DRAG);
		SendInput(POINTER_INFO.INPUT_EVENT.RELEASE);
		return true;
	}

	// The knob runs along the slider's width, from its left end (0) to its right end (1).
	private void UpdateKnob()
	{
		if (knob == null)
			return;
		Vector3 pos = knob.transform.localPosition;
		pos.x = Mathf.Lerp(-width * 0.5f, width * 0.5f, m_value);
		knob.transform.localPosition = pos;
	}
}
