/*
 * Base for pooled objects: Off hands this object to the pooling manager, and OffListener is an
 * overridable hook.
 */
using UnityEngine;

public class PoolingObject : MonoBehaviour 
{
	public bool IsTemporary;
	public bool Checked;

	public bool OnUse;

	public void ParentNull()
	{
		transform.parent = null;
	}

	public void Off()
	{
		Mng_Pooling.instance.ReturnObjectToPooler (this);
	}

	public virtual void OffListener()
	{
	}
}
