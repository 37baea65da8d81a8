// Stand-in for EZ GUI's UIListItemContainer: one item of a UIScrollList, holding its Data and the controls made its children.
using UnityEngine;

public class UIListItemContainer : ControlBase, IUIContainer
{
	// Puts the object under this item (unless it is the item itself) and takes its controls as children.
	public void MakeChild(GameObject go)
	{
		if (go == null)
			return;
		if (go != gameObject)
			go.transform.parent = transform;
		AddChild(go);
	}

	public void AddChild(GameObject go)
	{
		if (go == null)
			return;
		AutoSpriteControlBase[] controls = go.GetComponentsInChildren<AutoSpriteControlBase>(true);
		for (int i = 0; i < controls.Length; ++i)
			controls[i].Container = this;
	}

	public void RemoveChild(GameObject go)
	{
		if (go == null)
			return;
		AutoSpriteControlBase[] controls = go.GetComponentsInChildren<AutoSpriteControlBase>(true);
		for (int i = 0; i < controls.Length; ++i)
		{
			if (controls[i].Container == (IUIContainer)this)
				controls[i].Container = null;
		}
	}

	// Subjects are what a container clips along with itself; nothing is drawn here.
	public void AddSubject(GameObject go)
	{
	}

	public void RemoveSubject(GameObject go)
	{
	}
}
