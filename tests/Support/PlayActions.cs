using System;
using System.Globalization;
using UnityEngine;
using Xunit;

// The player's way into a campaign stage's match and the aim and shots in it, as the play tests make them: drags on the
// screen turn the aim until the crosshair is on what the player looks for, then the zoom, reload and fire buttons.
public static class PlayActions
{
	// The ready popup's start (and, under the stage's demand spec, the advice box's play), 3_Play with the stage's map;
	// the loading screen's touch starts the match.
	public static void StartStage(GameRun run)
	{
		Assert.True(run.Tap("Popup_ReadyToPlay.Click_BtnGameStart"));
		run.Frames(30);
		if (GameRun.Find<MessageBox_DemandSpec>() != null)
			Assert.True(run.Tap("MessageBox_DemandSpec.Click_BtnPlay"));

		GameRun.Check(run.RunUntil(() => GameManager.instance != null && Mng_Map.instance != null && Mng_Map.instance.mapSection != null, 600), "3_Play and the stage's map");
		run.Frames(150);
		run.Do("touch");
		GameRun.Check(run.RunUntil(() => GameManager.gameState == GameState.Play, 300), "the match starts");
	}

	public static Mng_Controller Controls
	{
		get { return Mng_Controller.instance; }
	}

	public static Player Me
	{
		get { return Mng_Controller.instance.myPlayer; }
	}

	// What the crosshair is on (what the player sees in the scope), if anything.
	public static Collider UnderCrosshair()
	{
		Transform cam = Controls.CameraMain.transform;
		RaycastHit hit;
		if (Physics.Raycast(cam.position, cam.forward, out hit, Mathf.Infinity, Manager_Layer.instance.layer_PlayerTarget))
			return hit.collider;
		return null;
	}

	public static bool OnEnemy()
	{
		Collider c = UnderCrosshair();
		return c != null && c.GetComponent<EnemyPartCollider>() != null;
	}

	// The body of the living enemy nearest along the field's depth, if any.
	public static EnemyPartCollider NearestEnemy()
	{
		EnemyPartCollider best = null;
		foreach (EnemyPartCollider part in (EnemyPartCollider[])UnityEngine.Object.FindObjectsOfType(typeof(EnemyPartCollider)))
		{
			if (part.enemyPart != PartOfBody.Body || part.aiBase == null || part.aiBase.Dead || !part.aiBase.gameObject.activeInHierarchy
				|| part.enemypartCollider == null || !part.enemypartCollider.enabled)
				continue;
			if (best == null || part.transform.position.z < best.transform.position.z)
				best = part;
		}
		return best;
	}

	public static Transform NearestEnemyBody()
	{
		EnemyPartCollider part = NearestEnemy();
		return part != null ? part.transform : null;
	}

	// A finger laid on the middle of the screen and moved in steps, until the crosshair is on what the player looks for
	// (`mark`, the point aimed at, while `onIt` is false), as the player turns the aim while looking at the screen.
	public static bool Aim(GameRun run, Func<Transform> mark, Func<bool> onIt)
	{
		float degreesPerPixel = 0.02f;
		bool down = false;
		Vector2 finger = Vector2.zero;
		for (int i = 0; i < 150; i++)
		{
			if (onIt())
				return true;
			Transform target = mark();
			if (target == null)
			{
				run.Frames(1);
				down = false;
				continue;
			}
			Vector3 local = Controls.CameraMain.transform.InverseTransformPoint(target.position);
			float dx = Mathf.Clamp(Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg / degreesPerPixel, -100f, 100f);
			float dy = Mathf.Clamp(Mathf.Atan2(local.y, local.z) * Mathf.Rad2Deg / degreesPerPixel, -100f, 100f);
			if (!down || Mathf.Abs(finger.x + dx) > 500f || Mathf.Abs(finger.y + dy) > 300f)
			{
				run.Do("touch");
				run.Frames(1);
				run.Do("drag 0 0");
				finger = Vector2.zero;
				down = true;
			}
			float before = Controls.Tf_CameraMainParent.eulerAngles.y;
			run.Do("drag " + dx.ToString(CultureInfo.InvariantCulture) + " " + dy.ToString(CultureInfo.InvariantCulture));
			finger += new Vector2(dx, dy);
			float turned = Mathf.DeltaAngle(before, Controls.Tf_CameraMainParent.eulerAngles.y);
			if (Mathf.Abs(dx) > 2f && Mathf.Abs(turned) > 0.01f && Mathf.Sign(turned) == Mathf.Sign(dx))
				degreesPerPixel = Mathf.Clamp(turned / dx, 0.002f, 1f);
		}
		return onIt();
	}

	// The crosshair onto the nearest enemy.
	public static bool Aim(GameRun run)
	{
		return Aim(run, NearestEnemyBody, OnEnemy);
	}

	// Zoomed in (reloading first when the magazine is empty), aimed at the nearest enemy, one shot; then the sniper's bolt
	// is worked.
	public static void Shoot(GameRun run)
	{
		if (Me.GetCurrentBulletCount() <= 0)
		{
			run.Tap("Mng_Controller.Click_BtnReload");
			run.RunUntil(() => !Me.Reloading && !Me.Hiding && Me.GetCurrentBulletCount() > 0, 600);
		}
		if (!Controls.OnZoom)
		{
			run.Tap("Mng_Controller.Click_BtnZoom");
			run.RunUntil(() => Controls.OnZoom && !Controls.OnAnimZoom, 120);
		}
		Assert.True(Aim(run), "the crosshair on an enemy");
		run.Tap("Mng_Controller.Click_BtnFire");
		run.RunUntil(() => GameManager.gameState != GameState.Play || (!Me.Firing && !Controls.OnAnimFireDelay && !Controls.OnAnimZoom), 300);
	}
}
