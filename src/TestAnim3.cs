/*
 * Sets wrap modes for three clips and rescales AC1's playback speed so one pass of it lasts
 * LoopTime seconds. FixedUpdate then restarts AC1 every LoopTime seconds, so each replay begins as
 * the previous one finishes.
 */
using UnityEngine;

public class TestAnim3 : MonoBehaviour {

	public Animation AnimationController;
	public AnimationClip AC0;
	public AnimationClip AC1;
	public AnimationClip AC2;
	public WrapMode wrapMode0;
	public WrapMode wrapMode1;
	public WrapMode wrapMode2;

	public float LoopTime;
	public float TmpTime = 0;
	// Use this for initialization
	void Start () {

		AnimationController[AC0.name].wrapMode = WrapMode.Loop;
		
		AnimationController[AC1.name].wrapMode = WrapMode.Once;

		AnimationController[AC2.name].wrapMode = WrapMode.Loop;

		if(AnimationController != null){

			// These assignments overwrite the modes set just above: AC1 and AC2 take their modes
			// from the inspector fields, while AC0 stays Loop.
			if(AC0 != null)
				AnimationController[AC0.name].wrapMode = WrapMode.Loop;
			
			if(AC1 != null)
				AnimationController[AC1.name].wrapMode = wrapMode1;

			if(AC2 != null)
				AnimationController[AC2.name].wrapMode = wrapMode2;
		}

		SetAnimationTime(AC1, LoopTime);
	}

	void FixedUpdate(){
	
		// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the timer advances one
		// physics step per call.
		TmpTime += Time.deltaTime;

		if(TmpTime >= LoopTime){
	
			TmpTime = 0;
			AnimationController.Play(AC1.name);
		}
	}

	void SetAnimationTime(AnimationClip animClip,float AnimTime){
	
		// The speed is the clip length divided by the target duration. For a 2 s clip and AnimTime
		// 4, iSpeed is 2 and the speed becomes 0.5, so one pass takes 4 s.
		float iSpeed = AnimTime / animClip.length;

		AnimationController[animClip.name].speed = 1F / iSpeed;
	}
}
