// Stand-in for EZ GUI's UIRadioBtn: turning one on turns off the others of its radioGroup under the same parent; each change runs the value-changed delegates.
using UnityEngine;

public class UIRadioBtn : AutoSpriteControlBase, IRadioButton
{
	public int radioGroup;

	protected bool m_value;

	public bool Value
	{
		get { return m_value; }
		set
		{
			if (m_value == value)
				return;
			m_value = value;
			if (value)
				TurnOffOthers();
			ValueChanged();
		}
	}

	private void TurnOffOthers()
	{
		Transform parent = transform.parent;
		if (parent == null)
			return;
		for (int i = 0; i < parent.childCount; ++i)
		{
			UIRadioBtn other = parent.GetChild(i).GetComponent<UIRadioBtn>();
			if (other != null && other != this && other.radioGroup == radioGroup)
				other.Value = false;
		}
	}

	protected override void OnTap()
	{
		Value = true;
		InvokeMethod();
	}
}
