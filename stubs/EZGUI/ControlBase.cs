// Stand-in for EZ GUI's ControlBase: the base of the controls without a sprite of their own (the list item container); it keeps the control's data and place.
using UnityEngine;

public class ControlBase : MonoBehaviour, IUIListObject
{
	protected bool m_controlIsEnabled = true;
	protected IUIContainer container;
	protected object data;
	protected int index;
	protected UIScrollList list;

	public virtual bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set { m_controlIsEnabled = value; }
	}

	public IUIContainer Container
	{
		get { return container; }
		set { container = value; }
	}

	public object Data
	{
		get { return data; }
		set { data = value; }
	}

	public int Index
	{
		get { return index; }
		set { index = value; }
	}

	public UIScrollList List
	{
		get { return list; }
		set { list = value; }
	}
}
