// Stand-in for EZ GUI's POINTER_INFO: what one pointer event tells a control's input delegates.
using UnityEngine;

public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		NO_CHANGE,
		PRESS,
		RELEASE,
		TAP,
		RELEASE_OFF,
		DRAG
	}

	public INPUT_EVENT evt;
	public IUIObject targetObj;
}
