/*
 * Keeps the index a wall receives from Init in its WallIndex field.
 */
using UnityEngine;

public class PlayerWall : MonoBehaviour {

	// SyncVariables----------------
	public SInt WallIndex;
	// SyncVariables----------------

	//------------------------------------------------------------------------------
	public void Init(int TmpWallIndex, Vector3 TmpPos) {
		WallIndex.set(TmpWallIndex);
	}
}
