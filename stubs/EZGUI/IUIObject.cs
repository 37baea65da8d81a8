// Stand-in for EZ GUI's IUIObject: what every control shows of itself.
using UnityEngine;

public interface IUIObject : IEZDragDrop
{
	GameObject gameObject
	{
		get;
	}

	Transform transform
	{
		get;
	}

	string name
	{
		get;
		set;
	}

	bool controlIsEnabled
	{
		get;
		set;
	}

	IUIContainer Container
	{
		get;
		set;
	}
}
