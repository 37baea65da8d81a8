/*
 * On wake, multiplies this object's scale by the manager's screen rate, if present.
 */
using UnityEngine;

public class ResizeBackground : MonoBehaviour {
	// Use this for initialization
	void Awake ()
	{
		if (AManager.instance != null)
		{
			transform.localScale *= AManager.instance.ScreenModifyRate;
		}
	}
}
