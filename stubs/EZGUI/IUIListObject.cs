// Stand-in for EZ GUI's IUIListObject: a control that can sit in a UIScrollList, with its place in it.
using UnityEngine;

public interface IUIListObject : IUIObject
{
	int Index
	{
		get;
		set;
	}

	UIScrollList List
	{
		get;
		set;
	}
}
