/*
 * At Start, sizes this object's RectTransform to AManager's screen width and height; objects
 * without one are left alone.
 */
using UnityEngine;

public class SetUICanvas : MonoBehaviour 
{
	#region MonoBehaviour Functions
	void Start () 
	{
		RectTransform TmpRT = gameObject.GetComponent<RectTransform>();
		if(TmpRT != null)
		{
			TmpRT.sizeDelta = new Vector2(AManager.instance.ScreenWidth, AManager.instance.ScreenHeight);
		}
	}	
	#endregion
}
