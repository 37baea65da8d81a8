// Stand-in for EZ GUI's IKeyFocusable: a control that takes keyboard text (none is built here; EZKeyboardCommitDelegate names it).
using UnityEngine;

public interface IKeyFocusable
{
	string Content
	{
		get;
	}

	void Commit();
}
