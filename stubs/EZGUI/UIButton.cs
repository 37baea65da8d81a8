// Stand-in for EZ GUI's UIButton: a tap runs the value-changed delegates and calls methodToInvoke; a DISABLED button takes no input.
using UnityEngine;

public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE
	{
		NORMAL,
		OVER,
		ACTIVE,
		DISABLED
	}

	protected CONTROL_STATE m_ctrlState = CONTROL_STATE.NORMAL;

	public CONTROL_STATE controlState
	{
		get { return m_ctrlState; }
	}

	public override bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set { SetControlState(value ? CONTROL_STATE.NORMAL : CONTROL_STATE.DISABLED); }
	}

	public void SetControlState(CONTROL_STATE s)
	{
		m_ctrlState = s;
		m_controlIsEnabled = (s != CONTROL_STATE.DISABLED);
	}

	protected override void OnTap()
	{
		ValueChanged();
		InvokeMethod();
	}
}
