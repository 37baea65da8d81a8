/*
 * Base for the pooling managers: returning an object parks it inactive and idle under this manager
 * at the shared pooling position. Temporary objects can be destroyed.
 */
using UnityEngine;

public class Mng_PoolingParent : MonoBehaviour
{
	#region Common Function
	public void ReturnObjectToPooler(PoolingObject TmpPO) 
	{
		if(TmpPO != null)
		{
		   TmpPO.OffListener();
		   TmpPO.OnUse = false;
		   TmpPO.transform.parent = transform;
		   TmpPO.transform.position = CVPlay.GetPositionOfPoolingObjects();
		   TmpPO.gameObject.SetActive(false);
		}
	}
	
	public void CheckDestroy(PoolingObject TmpPO)
	{
		if(TmpPO != null && TmpPO.IsTemporary == true)
		{
			TmpPO.OffListener();
			Destroy(TmpPO.gameObject);
		}
	}
	#endregion
}
