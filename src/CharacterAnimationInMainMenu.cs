/*
 * Plays random looping idle clips and one-shot special clips for the main-menu character; Start
 * registers each clip array with its wrap mode.
 */
using UnityEngine;

public class CharacterAnimationInMainMenu : AnimationParent {
	// 待机动画片段(循环播放)
	public AnimationClip[]	AC_Idle;
	// 特殊动画片段(播放一次)
	public AnimationClip[]	AC_Special;
	
	void Start()
	{
	    SetAnimatiomClip(AC_Idle, WrapMode.Loop);
		SetAnimatiomClip(AC_Special, WrapMode.Once);
    }

    // 播放动画：正常循环
    public void PlayAnim_Idle()
	{
		AnimationClip AC = AC_Idle[Random.Range(0, AC_Idle.Length)];

		AnimationController.CrossFade(AC.name);
	}
	
    // 播放动画：特等待，并在执行完该动作后再次执行循环动作
	public float PlayAnim_Special()
	{
		AnimationClip AC = AC_Special[Random.Range(0, AC_Special.Length)];

		AnimationController.CrossFade(AC.name);
		// A random idle clip is queued after the special, so the character returns to looping. The
		// returned clip length lets callers time the next special.
		AnimationController.CrossFadeQueued(AC_Idle[Random.Range(0, AC_Idle.Length)].name);

		return AC.length;
	}
}
