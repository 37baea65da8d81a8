// Stand-in for EZ GUI's AutoSpriteControlBase: the base of the sprite controls. It keeps the input and value-changed delegates, takes pointer events (SendInput, Tap) past UIManager's lock, and passes a tap to the scroll list the control sits in.
using UnityEngine;

public class AutoSpriteControlBase : AutoSpriteBase, IUIListObject
{
	// The method a tap calls, by name, on this script (what EZ GUI's inspector wires).
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";

	protected bool m_controlIsEnabled = true;
	protected IUIContainer container;
	protected object data;
	protected int index;
	protected UIScrollList list;

	protected EZInputDelegate inputDelegate;
	protected EZValueChangedDelegate changeDelegate;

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

	public void SetInputDelegate(EZInputDelegate del)
	{
		inputDelegate = del;
	}

	public void AddInputDelegate(EZInputDelegate del)
	{
		inputDelegate += del;
	}

	public void RemoveInputDelegate(EZInputDelegate del)
	{
		inputDelegate -= del;
	}

	public void SetValueChangedDelegate(EZValueChangedDelegate del)
	{
		changeDelegate = del;
	}

	public void AddValueChangedDelegate(EZValueChangedDelegate del)
	{
		changeDelegate += del;
	}

	public void RemoveValueChangedDelegate(EZValueChangedDelegate del)
	{
		changeDelegate -= del;
	}

	// One pointer event on this control, as EZ GUI's input would send it. False when refused: the
	// object is inactive, the control disabled, or UIManager lets no touch through to it.
	public bool SendInput(POINTER_INFO.INPUT_EVENT evt)
	{
		if (gameObject == null || !gameObject.activeInHierarchy || !controlIsEnabled)
			return false;
		UIManager mgr = UIManager.instance;
		if (!mgr.CanTouch(this))
			return false;
		mgr.PointerHit();

		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = evt;
		ptr.targetObj = this;
		if (inputDelegate != null)
			inputDelegate(ref ptr);
		OnInput(ref ptr);
		return true;
	}

	// A tap: press, then the tap itself. False when the press was refused.
	public bool Tap()
	{
		if (!SendInput(POINTER_INFO.INPUT_EVENT.PRESS))
			return false;
		return SendInput(POINTER_INFO.INPUT_EVENT.TAP);
	}

	protected virtual void OnInput(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		OnTap();
		UIScrollList owner = FindList();
		if (owner != null)
			owner.DidClick(this);
	}

	// What a tap does beyond the input delegates; the controls that act on taps override it.
	protected virtual void OnTap()
	{
	}

	protected void ValueChanged()
	{
		if (changeDelegate != null)
			changeDelegate(this);
	}

	protected void InvokeMethod()
	{
		UIManager.InvokeByName(scriptWithMethodToInvoke, methodToInvoke);
	}

	// The list this control is an item of, or the list of the item container it sits in.
	private UIScrollList FindList()
	{
		if (list != null)
			return list;
		UIListItemContainer item = container as UIListItemContainer;
		for (Transform t = transform.parent; item == null && t != null; t = t.parent)
			item = t.GetComponent<UIListItemContainer>();
		return item != null ? item.List : null;
	}
}
