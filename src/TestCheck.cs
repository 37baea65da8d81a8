/*
 * Logs every physics step whether any collider overlaps a sphere of radius R at this position. The
 * same sphere is drawn as an editor gizmo.
 */
using UnityEngine;

public class TestCheck : MonoBehaviour {

	public float R;

	void FixedUpdate () {
	
		Debug.Log(Physics.CheckSphere(transform.position, R));
	}

	void OnDrawGizmos(){
	
		Gizmos.DrawWireSphere(transform.position, R);
	}
}
