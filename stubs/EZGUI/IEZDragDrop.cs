// Stand-in for EZ GUI's IEZDragDrop and EZDragDropParams: the drag-and-drop side of a control (only its Data is used here).
using UnityEngine;

public interface IEZDragDrop
{
	object Data
	{
		get;
		set;
	}
}

public struct EZDragDropParams
{
	public EZDragDropEvent evt;
	public IUIObject dragObj;
	public POINTER_INFO ptr;

	public EZDragDropParams(EZDragDropEvent e, IUIObject obj, POINTER_INFO p)
	{
		evt = e;
		dragObj = obj;
		ptr = p;
	}
}
