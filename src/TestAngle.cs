/*
 * Shows at screen centre the angle in degrees, from 0 to 180, between this object's forward
 * direction and the direction to Tf_Target.
 */
using UnityEngine;

public class TestAngle : MonoBehaviour {

	
	public Transform Tf_Target;

	void OnGUI(){
	
		float iAngle = Vector3.Angle(transform.forward,  (Tf_Target.position - transform.position).normalized);
		GUI.Label(new Rect(Screen.width * 0.5f, Screen.height * 0.5f, 100,100), iAngle.ToString());
	}
}
