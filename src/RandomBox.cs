/*
 * Plays the three opening clips of a pooled box model and returns each clip's length in seconds.
 * Init starts the first clip frozen at speed zero, and PlayAnimOpen0 restores normal speed before
 * playing it.
 */
using UnityEngine;

public class RandomBox : PoolingObject 
{	
	public Animation AnimationController = null;
	public AnimationClip AC_Open0;
	public AnimationClip AC_Open1;
	public AnimationClip AC_Open2;
	
	public float PlayAnimOpen0()
	{
		// Speed is reset to 1 because Init leaves this clip's state at zero speed.
		AnimationController[AC_Open0.name].speed = 1.0f;
		AnimationController.Play(AC_Open0.name);
	
		return AC_Open0.length;
	}
	
	public float PlayAnimOpen1()
	{
		AnimationController.Play(AC_Open1.name);
	
		return AC_Open1.length;
	}
	
	public float PlayAnimOpen2()
	{
		AnimationController.Play(AC_Open2.name);
	
		return AC_Open2.length;
	}
	
	public void Init()
	{
		AnimationController.Play(AC_Open0.name);
		AnimationController[AC_Open0.name].speed = 0.0f;
	}
}
