// Stand-in for EZ GUI's UIScrollKnob: the knob of a UISlider; it sits along the slider at the slider's value.
using UnityEngine;

public class UIScrollKnob : UIButton
{
	public UISlider slider;
}
