/*
 * A poolable armor object that adds nothing to PoolingObject.
 */
using UnityEngine;

public class PlayerArmor : PoolingObject 
{

	public PlayerArmor ()
	{
	}
}
