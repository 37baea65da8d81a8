/*
 * Keyboard test for Animation crossfades. A blends to the looping AC0, and S blends to the
 * one-shot AC1 and then returns to AC0.
 */
using UnityEngine;

public class TestAnim2 : MonoBehaviour {

	public Animation AnimationController;
	public AnimationClip AC0;
	public AnimationClip AC1;

	void Start(){
	
		AnimationController[AC0.name].wrapMode = WrapMode.Loop;

		AnimationController[AC1.name].wrapMode = WrapMode.Once;
	
	}

	void Update(){
	
		if(Input.GetKeyDown(KeyCode.A)){
		
			AnimationController.CrossFade(AC0.name);
			Debug.Log("A : " + Time.time);
		}

		if(Input.GetKeyDown(KeyCode.S)){
		
			AnimationController.CrossFade(AC1.name, 0.1f);

			// The queued fade starts only when AC1 ends. AC1 can end because its wrap mode is
			// Once.
			AnimationController.CrossFadeQueued(AC0.name);
			Debug.Log("S : " + Time.time);
		}
	}
}
