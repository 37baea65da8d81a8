/*
 * Pushes TmpGO's Rigidbody along its forward direction at start, and upward on each press of the
 * Push button, with strength Power each time.
 */
using UnityEngine;

public class TestRagDoll : MonoBehaviour {

	public GameObject TmpGO;

	public float Power;

	// Use this for initialization
	void Start () {
	
		// Clearing the velocity first means each push starts from rest rather than adding to the
		// current motion.
		TmpGO.GetComponent<Rigidbody>().velocity = Vector3.zero;
		TmpGO.GetComponent<Rigidbody>().AddForce(TmpGO.transform.forward * Power);
	}

	void OnGUI(){
	
		if(GUI.Button(new Rect(0, 0, 100, 100), "Push")){
		
			TmpGO.GetComponent<Rigidbody>().velocity = Vector3.zero;
			TmpGO.GetComponent<Rigidbody>().AddForce(Vector3.up * Power);
		}
	}
}
