/*
 * Clips each non-null sprite root to a viewableArea-sized rectangle centred on this transform. The
 * rectangle is computed once at Start, so later moves of this object are not reflected.
 */
using UnityEngine;

public class UIClipping  : MonoBehaviour
{
	public SpriteRoot[] spriteRoot;
	public Vector2 viewableArea;
	
	// Use this for initialization
	void Start () 
	{
		CalcClippingRect();
	}
			
	void CalcClippingRect()
	{
		if(spriteRoot != null)
		{
			for(int i = 0; i < spriteRoot.Length; i++)
			{
				if(spriteRoot[i] != null)
				{
				    Rect3D Tmp = new Rect3D();
				    Tmp.FromPoints(new Vector3(-viewableArea.x * 0.5f, viewableArea.y * 0.5f, 0), new Vector3(viewableArea.x * 0.5f, viewableArea.y * 0.5f, 0), new Vector3(-viewableArea.x * 0.5f, -viewableArea.y * 0.5f, 0));
				    Tmp.MultFast(this.transform.localToWorldMatrix);
				    spriteRoot[i].ClippingRect = Tmp;	
				}
			}
		}
	}
}
