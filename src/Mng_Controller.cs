/*
 * Runs the in-play sniper controls. A touch on the screen rotates the camera rig, the UI buttons
 * zoom, fire, hide, reload and use consumable items, and FixedUpdate steps the zoom, recoil and
 * fire-delay animations as small state machines. Button handlers share one guard chain (the
 * OnBlockController counter, game state, the player's Hiding/Reloading/Dead flags, OnAnimZoom) and
 * often only set flags such as OnAnimZoom or the Reserve* flags, which FixedUpdate completes
 * later. ShowScope switches the aim overlays and buttons for standing (0), scoped (1) and hidden
 * (2) and records the choice in LastScopeState. Update places the camera parent behind a control
 * point that follows the player, and SetCameraAngle clamps touch-driven rotation to the current
 * map section's limits.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;using System.Text;using System.Runtime.InteropServices;using System;using System.Linq;using System.Xml;using System.Text.RegularExpressions;using System.Reflection;using System.Globalization;using System.Security.Cryptography;
using UnityStandardAssets.ImageEffects;

public class Mng_Controller : MonoBehaviour
{
	/// <summary>
	/// Cached singleton. The getter searches the scene when the cache is null, and
	/// OnApplicationQuit clears the cache so no stale reference is returned afterwards.
	/// </summary>
	private static Mng_Controller s_Instance = null;
	public static Mng_Controller instance{
		get{
			if( s_Instance == null ){
				s_Instance = FindObjectOfType( typeof(Mng_Controller) ) as Mng_Controller;
			}
			return s_Instance;
		}
	}
	void OnApplicationQuit(){
		s_Instance = null;
	}

	public Transform Tf_CameraMainParent = null;
	public Transform Tf_CameraMain = null;

	public Camera CameraMain = null;
	public Camera CameraUI = null;

	public GameObject GO_Muzzle = null;

	public ShakeCamera shakeCamera = null;

	[Space(10)]
	[Header("ConsumableItems")]
	public GameObject UI_ConsumableItems = null;
	public UIProgressBar[] Prg_Items;
	public UnityText[] UT_ItemCount;
	public UIButton[] Btn_Items;

	[Header("Normal Sniper")]
	public GameObject EnemyTagCollider = null;
	public GameObject UI_Aims = null;

	public GameObject UI_AimZoomOut = null;

	public GameObject Aim_Normal = null;

	public GameObject Aim_Hide = null;
	public GameObject[] Aim_ZoomIn;
	public GameObject Aim_Sniper = null;
	public GameObject Aim_Bazooka = null;
	public GameObject Aim_ZoomInParent = null;

	public GameObject Aim_Center = null;

	public GameObject Aim_Image = null;
	public GameObject Aim_Stand_Dot = null;
	public GameObject Aim_Stand_Top = null;
	public GameObject Aim_Stand_Bottom = null;
	public GameObject Aim_Stand_Left = null;
	public GameObject Aim_Stand_Right = null;

	public UISlider SD_Zoom;
	public UnityText UT_ZoomRate;

	public GameObject UI_Reload;
	public Assets.ProgressBars.Scripts.GuiProgressBar Prg_Reload;
	public UnityText UT_Reload;
	public UIProgressBar Prg_Firing;
	public UnityText UT_FireDelay;
	public UnityText UT_BulletCount;

	public GameObject UI_LeftHandGuide;

	public Player myPlayer;

	public Transform Tf_ControlPointParent = null;
	public Transform Tf_ControlPoint = null;
	public Transform Tf_ThumbArea = null;
	public Transform Tf_ThumbFinger = null;

	public GameObject Btn_Reload = null;
	public UIButton Btn_Fire = null;
	public GameObject Btn_ZoomRight = null;
	public GameObject Btn_ZoomLeft = null;
	public GameObject Btn_ZoomLeague = null;
	public UIButton Btn_Hide = null;

	/// <summary>
	/// This is a counter, not a flag. SetActive(false) adds one and SetActive(true) removes one,
	/// floored at 0. The input handlers and the touch steering ignore input while it is above 0, so
	/// nested disables need the same number of enables.
	/// </summary>
	public SInt OnBlockController = new SInt(0);
	public SBool OnBlockReload = new SBool(false);
	public SBool OnBlockHide = new SBool(false);
	public SBool OnBlockConsumableItems = new SBool(false);

	/// <summary>
	/// Type 0 shows the left-hand guide and swaps the fire and zoom buttons with the scope state.
	/// Type 1 keeps the fire and left zoom buttons visible and lets fire and hide also toggle zoom
	/// or stand.
	/// </summary>
	public SInt ControllerType = new SInt(0);
	/// <summary>
	/// Holds the last index passed to ShowScope: 0 standing aim, 1 scope view, 2 hidden. The zoom
	/// slider responds only while it is 1.
	/// </summary>
	public SInt LastScopeState = new SInt(0);
	public float StandAimDistanceMin = 0f;
	public float StandAimDistanceMax = 0f;

	/// <summary>
	/// Finger id of the touch that steers the camera, or -1 when none is tracked. Reset sets it
	/// back to -1.
	/// </summary>
	public int lastFingerId = -1;
	public bool isResetPreviously = true;
	Rect areaAvailable;
	Vector2 positionInitialThumbArea;
	Vector2 lastFingerPos;
	Touch touch;
	Vector2 touchPositionFinger;

	bool isHitOnRect = false;
	bool hasTouchOnButton = false;

	public Vector3 OriginCameraRot = Vector3.zero;
	public float DistanceBetweenCameraAndControlPoint = 0f;

	/// <summary>
	/// Pitch range in degrees that GetCameraXAngleRate divides by. It is static and Init sets it to
	/// 90 again.
	/// </summary>
	public static float IntervalOfXAngle = 90f;

	/// <summary>
	/// Magnification range the zoom slider interpolates. GetFOV divides 60 by the result, so a
	/// value of 5 gives a 12 degree field of view.
	/// </summary>
	public float MinZoomValue = 5f;
	public float MaxZoomValue = 5f;

	float RotSpeedInNormal = 0f;
	float RotSpeedInZoom = 0f;

	public float Acceleration = 0f;

	bool OnAnimFire = false;
	int AnimStateFire = 0;	//0:Ready, 1:FireDelay, 2:ReboundUp, 3:DelayAfterReboundUp, 4:ReboundDown, 5:DelayAfterReboundDown
	float AnimRateFire = 1f;
	float AnimTimeFire = 0f;
	float TmpTimeFire = 0f;
	float AccumulatedDelta_Up = 0f;
	float ReboundPower = 0f;
	float TmpReboundPower = 0f;
	float ReboundSpeed = 0f;
	float AccumulatedDelta_Down = 0f;
	Vector3 OriginLocalPos = Vector3.zero;

	public bool OnAnimZoom = false;
	int AnimStateZoom = 0;	//0:Zoom In , 1:Zoom In (Rifle) , 2:Zoom Out
	public bool OnZoom = false;
	/// <summary>
	/// Set when a scoped shot ends, so FixedUpdate zooms back in after the fire-delay animation.
	/// The hide and reload flags are acted on when the zoom-out animation reaches 60 degrees.
	/// </summary>
	bool ReserveZoomAfterFireDelay = false;
	bool ReserveHideAfterZoomOut = false;
	bool ReserveReloadAfterZoomOut = false;

	bool OnShowPrgFireDelayTime = false;
	bool OnShowPrgReload = false;

	public bool OnStopJoystick = false;

	public bool OnStopBreath = false;
	public float BreathSpeed;
	public float BreathForce;

	public float TmpBreathSpeed;
	public float TmpBreathForce;

	/// <summary>
	/// Sway scale per weapon. Click_BtnChangeWeapon sets 1 for type 0 and 0.2 for type 1, and
	/// ResetBreathDirection replaces any value of 0 or below with 1.
	/// </summary>
	public float BreathRateByWeapon = 0f;

	public Vector3 BreathDirection = Vector3.right;
	public float BreathDelta = 0f;
	public float BreathCos = 0f;
	float BreathLastCos = 0f;

	public UI_HitPoint UIHitPoint = null;
	public UI_HitPointMessage UIHitPointMessage = null;
	public UI_HitPointMessage UICriticalMessage = null;

	/// <summary>
	/// Scales screen pixels to a 1440-pixel-tall reference. Init sets it to 720 divided by the half
	/// height, so on a 1080-pixel screen it is 720/540 ≈ 1.33, and equal fractions of the screen
	/// give equal drag deltas.
	/// </summary>
	float ScreenRate = 1f;

	/// <summary>
	/// Seconds spent in a fight while not zooming, hiding, reloading or firing. FixedUpdate adds to
	/// it and Init zeroes it.
	/// </summary>
	public float WasteTime = 0f;

	public SBool OnReadyBazooka = new SBool(false);

	public bool OnSpecialMoveCamera = false;

	bool OnDyingMoveCamera = false;
	public bool OnAttackedByHelicopter = false;

	public int PlayerWeaponType = 0;

	public bool OnAnimFireDelay = false;
	public float AnimStateFireDelay = 0f;
	public float StopTimeAnimFireDelay = 0f;

	public float SpawnTimeCasing = 0f;
	public float AnimTimeOfFocusAfterFireDelay = 0f;

	public AudioSource AS_Zoom = null;

	float ScreenWidth_Half = 0f;
	float ScreenHeight_Half = 0f;

	/// <summary>
	/// Last magnification text the zoom slider produced. The zoom click plays only when a newly
	/// computed text differs from it.
	/// </summary>
	string LastZoomRate = string.Empty;

	/// <summary>
	/// Cooldown clock per item in seconds. -1 means idle, and setting 0 starts a 20 second cooldown
	/// that RenewPrgItems advances.
	/// </summary>
	public float[] UseTimeItems = new float[3];
	public SInt[] UseCountItems = new SInt[3];
	/// <summary>
	/// Item counts granted by the tutorial, added on top of the saved counts. Using an item spends
	/// these first.
	/// </summary>
	public SInt[] TutoItemCount = new SInt[3];

	void Awake()
	{
		// The half sizes are needed this early; Init computes them again before it builds the
		// touch area.
		RenewScreenValues();

		GO_Muzzle.SetActive( false );

		OnReadyBazooka.set( false );

		// Hooks the fire button's raw pointer events, so FireDelegate can decide per weapon type
		// which events count as a shot.
		Btn_Fire.AddInputDelegate( FireDelegate );

		// Blur and motion blur on the main camera start disabled. This class only ever turns them
		// off.
		BlurOptimized tmpBlurOptimized = CameraMain.GetComponent<BlurOptimized>();
		if( tmpBlurOptimized != null ){
			tmpBlurOptimized.enabled = false;
		}
		MotionBlur tmpMotionBlur = CameraMain.GetComponent<MotionBlur>();
		if( tmpMotionBlur != null ){
			tmpMotionBlur.enabled = false;
		}

		// Creates a 2D, non-looping zoom click source at 0.1 volume when none is assigned in the
		// scene.
		if( AS_Zoom == null ){
			AS_Zoom = gameObject.AddComponent<AudioSource>();
			AS_Zoom.clip = Manager_Resources.instance.GetAudioClip( "Play_SD_Zoom", "audio_play" );
			AS_Zoom.spatialBlend = 0.0f;	//0:UI, 1:3D
			AS_Zoom.loop = false;
			AS_Zoom.volume = 0.1f;
			AS_Zoom.playOnAwake = false;
		}
	}

	void RenewScreenValues()
	{
		ScreenWidth_Half = Screen.width * 0.5f;
		ScreenHeight_Half = Screen.height * 0.5f;
	}

	/// <summary>
	/// For weapon type 0 only PRESS fires, so each shot needs a new tap. Other types also accept
	/// NO_CHANGE, DRAG and the release events, so holding the button keeps calling Click_BtnFire,
	/// which only fires while myPlayer.Firing is false and so sets the rate of fire.
	/// </summary>
	void FireDelegate( ref POINTER_INFO ptr )
	{
		bool TmpOnState = false;

		if( PlayerWeaponType == 0 ){	//Sniper
			if( ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS ){
				TmpOnState = true;
			}
		}else{	//Ak47
			if( ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS
				|| ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE
				|| ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG
				|| ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF
				|| ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE
				|| ptr.evt == POINTER_INFO.INPUT_EVENT.TAP
				){
				TmpOnState = true;
			}
		}

		if( TmpOnState ){
			Click_BtnFire();
		}
	}

	public void Init()
	{
		RenewScreenValues();

		// Example: on a screen 1440 pixels tall the half height is 720 and the rate is 1; on one
		// 1080 pixels tall it is 720/540 ≈ 1.33.
		ScreenRate = 720f / ScreenHeight_Half;

		// Re-parents the magnification label onto the slider knob, 75 units above it, so the label
		// moves with the knob. Any failure in this setup is swallowed and Init continues.
		try{
			SD_Zoom.Start();
			UIScrollKnob tmpKnob = SD_Zoom.GetKnob();
			if( tmpKnob != null ){
				UT_ZoomRate.transform.parent = tmpKnob.transform;
				UT_ZoomRate.transform.localPosition = new Vector3( 0f, 75f, -0.1f );
			}
		}catch{}

		SD_Zoom.AddInputDelegate( SliderZoomDelegate );

		// Initial thumb-area position in pixels, taken from the transform position scaled by the
		// screen size. showThumbArea later replaces it with coordinates relative to the screen
		// center.
		positionInitialThumbArea = new Vector2( Tf_ThumbArea.position.x * ScreenWidth_Half * 2f, Tf_ThumbArea.position.y * ScreenHeight_Half * 2f );

		// The touch area covers the whole screen, so any touch that is not over UI can steer the
		// camera.
		areaAvailable.x = 0f;
		areaAvailable.y = 0f;
		areaAvailable.width = ScreenWidth_Half * 2f;
		areaAvailable.height = ScreenHeight_Half * 2f;

		IntervalOfXAngle = 90f;
		SetCameraFieldOfView( 60f );

		// Reset clears the tracked finger and puts the player back in the idle sit before the
		// scope state is set.
		Reset();

		UI_Reload.gameObject.SetActive( false );
		Prg_Firing.transform.gameObject.SetActive( false );
		UIHitPoint.Hide();
		UIHitPointMessage.Hide();
		UICriticalMessage.Hide();

		Aim_Center.transform.localPosition = new Vector3( 0f, -180f, 0f );
		Aim_Image.transform.position = Aim_ZoomInParent.transform.position;

		// Starts hidden (state 2). SetControllerType(0) then runs ShowScope again with that same
		// state under controller type 0.
		ShowScope(2);
		SetControllerType(0);

		RenewSensitivityController();

		// Item cooldowns go idle, the used and tutorial counts are recreated and zeroed, and every
		// item bar shows full, meaning ready.
		for( int i = 0; i < UseTimeItems.Length; ++i ){
			UseTimeItems[i] = -1f;
		}
		UseCountItems = new SInt[3];
		for( int i = 0; i < UseCountItems.Length; ++i ){
			UseCountItems[i].set( 0 );
		}
		TutoItemCount = new SInt[3];
		for( int i = 0; i < TutoItemCount.Length; ++i ){
			TutoItemCount[i].set( 0 );
		}
		for( int i = 0; i < Prg_Items.Length; ++i ){
			Prg_Items[i].Value = 1f;
		}

		OnAttackedByHelicopter = false;

		WasteTime = 0f;

		OnBlockController.set( 0 );
		OnBlockReload.set( false );
		OnBlockHide.set( false );
		OnBlockConsumableItems.set( false );
	}

	public void SetControllerType( int TmpControllerType )
	{
		// Applies the last scope state again so the button layout matches the new controller type
		// at once.
		ControllerType.set( TmpControllerType );

		ShowScope( LastScopeState.get() );
	}

	public void InitSliderValue( float defaultValue )
	{
		SD_Zoom.defaultValue = defaultValue;
		SD_Zoom.Value = defaultValue;

		// Seeds LastZoomRate with the default magnification, so the first slider drag plays a
		// click only when the rounded magnification really changes.
		LastZoomRate = GetStringZoomRate( GetFOV( defaultValue ) );
	}

	public void RenewItemCount()
	{
		// Shows the owned count plus the tutorial count for each item, or "-" at zero or below.
		// RenewPrgItems overwrites these texts with countdowns while an item cools down.
		int tmpNum = ( GameData.user.Item0.get() + TutoItemCount[0].get() );
		if( tmpNum > 0 ){
			UT_ItemCount[0].Text = tmpNum.ToString();
		}else{
			UT_ItemCount[0].Text = "-";
		}

		tmpNum = ( GameData.user.Item1.get() + TutoItemCount[1].get() );
		if( tmpNum > 0 ){
			UT_ItemCount[1].Text = tmpNum.ToString();
		}else{
			UT_ItemCount[1].Text = "-";
		}

		tmpNum = ( GameData.user.Item2.get() + TutoItemCount[2].get() );
		if( tmpNum > 0 ){
			UT_ItemCount[2].Text = tmpNum.ToString();
		}else{
			UT_ItemCount[2].Text = "-";
		}
	}

	public void RenewSensitivityController()
	{
		// Both settings are stored 0–1 values. With the default sensitivity of 0.233333 the normal
		// speed is 2 + 18×0.2333 ≈ 6.2 and the scoped speed is 0.2 + 1.8×0.2333 ≈ 0.62, ten times
		// slower. Acceleration maps to the range 0–0.1.
		float SensitivityValue = PlayerPrefs.GetFloat( "SensitivityController", 0.233333f );
		RotSpeedInNormal = Mathf.Lerp( 2f, 20f, SensitivityValue );
		RotSpeedInZoom = Mathf.Lerp( 0.2f, 2f, SensitivityValue );

		float AccelerationValue = PlayerPrefs.GetFloat( "AccelerationController", 0f );
		Acceleration = Mathf.Lerp( 0f, 0.1f, AccelerationValue );
	}

	public void SetAbilities( float TmpZoom, float TmpStability, float TmpRebound )
	{
		// Higher stability makes the scope sway slower and weaker. Stability 0 gives speed 250 and
		// force 1; stability 1 gives speed 90 and force 0.7.
		BreathSpeed = Mathf.Lerp( 250f, 90f, TmpStability );
		BreathForce = Mathf.Lerp( 1f, 0.7f, TmpStability );

		MinZoomValue = 5f;
		MaxZoomValue = TmpZoom;

		Reset();

		bool OnBlockConsumableItems_Tmp = false;
		float InitSliderDefaultValue = 0.5f;

		// When a message box manager exists and the tutorial's AttackInTraining value is 0 or
		// below, items are blocked and the slider starts at 0, the minimum zoom.
		if( Mng_MessageBox.instance != null ){
			if( GameData.tutorial.AttackInTraining.get() <= 0 ){
				OnBlockConsumableItems_Tmp = true;
				InitSliderDefaultValue = 0f;
			}
		}
		
		// Stages 0 and 1 of episode 0, and any league match, also block items. The items panel is
		// then hidden to match the final flag.
		if( Mng_Scenes.instance.playData.EpisodeIndex.get() == 0 ){
			if( Mng_Scenes.instance.playData.StageIndex.get() == 0 || Mng_Scenes.instance.playData.StageIndex.get() == 1 ){
				OnBlockConsumableItems_Tmp = true;
			}
		}

		if( Mng_Scenes.instance.playData.playType == PlayType.League )
			OnBlockConsumableItems_Tmp = true;
		
		OnBlockConsumableItems.set( OnBlockConsumableItems_Tmp );

		if( OnBlockConsumableItems.get() ){
			UI_ConsumableItems.SetActive( false );
		}else{
			UI_ConsumableItems.SetActive( true );
		}


		InitSliderValue( InitSliderDefaultValue );
		
	}

	public void SetActive( bool TmpOnController )
	{
		// Example: two callers disable, so the counter is 2. The first enable leaves 1 and input
		// stays blocked until the second enable brings it to 0. Extra enables are floored at 0, so
		// they can't make later disables ineffective.
		if( !TmpOnController ){
			OnBlockController.Add( 1 );
		}else{
			OnBlockController.Add( -1 );
			if( OnBlockController.get() < 0 )
			{
				OnBlockController.set( 0 );
			}
		}
	}

	public void SetCameraFieldOfView( float TmpFOV )
	{
		// The label and the main camera's field of view are updated together, so the label always
		// matches the current zoom.
		UT_ZoomRate.Text = GetStringZoomRate( TmpFOV );
		CameraMain.fieldOfView = TmpFOV;
	}

	string GetStringZoomRate( float TmpFOV )
	{
		// The magnification comes from AbilitiesData and is formatted with no decimals after an
		// "X".
		return Mng_Text.CombineString( new string[]{ "X", AbilitiesData.GetMagnificationOfScope( TmpFOV ).ToString("N0") } );
	}

	void Click_BtnZoom()
	{
		// Same guard chain as the fire button. Past it, an armed bazooka is disarmed. An empty
		// magazine with reload allowed reloads instead. Type 0 toggles the zoom; other types only
		// zoom in.
		if( OnBlockController.get() > 0 ){
			return;
		}
		if( GameManager.gameState != GameState.Play ){
			return;
		}
		if( ( OnAnimZoom ) || ( myPlayer.Hiding ) || ( myPlayer.Reloading ) || ( myPlayer.Dead ) ){
			return;
		}
		// In kill-other-player mode, input is ignored until that mode's fight flag is on.
		if( ( Mng_KillOtherPlayer.instance != null ) && ( Mng_KillOtherPlayer.instance.OnKillOtherPlayer ) && ( !Mng_KillOtherPlayer.instance.OnFight.get() ) ){
			return;
		}

		if( !OnReadyBazooka.get() ){
			bool OnReloadTmp = false;
			if( !OnBlockReload.get() ){
				if( myPlayer.GetCurrentBulletCount() <= 0 ){
					OnReloadTmp = true;
				}
			}
			if( !OnReloadTmp ){
				if( PlayerWeaponType == 0 ){
					if( OnZoom ){
						StartZoomOut( false, false );
					}else{
						StartZoomIn();
					}
				}else{
					if( !OnZoom ){
						StartZoomIn();
					}
				}
			}else{
				Click_BtnReload();
			}
		}else{
			ZoomOutBazooka();
		}
	}

	void StartZoomIn()
	{
		// Only arms the animation. FixedUpdate calls ZoomIn on a later step, once the player's
		// Hiding flag is false, so coming out of cover finishes first.
		OnAnimZoom = true;
		AnimStateZoom = 0;
		ResetAnimFireDelay();

		if( myPlayer.OnHide ){
			myPlayer.Appear( GetCameraXAngleRate() );
		}
	}

	void ZoomIn()
	{
		// Weapon type 0 switches at once: field of view from the slider, scope scale reset and the
		// scope overlay shown. Other types set state 1 so that FixedUpdate narrows the field of
		// view over time.
		if( PlayerWeaponType == 0 ){
			RefreshSDZoom();
			SetSizeZoomScope( 0f, 0f );
			Aim_Center.transform.eulerAngles = Vector3.zero;
			ShowScope( 1 );
			OnAnimZoom = false;
		}else{
			OnAnimZoom = true;
			AnimStateZoom = 1;
		}

		// Sway restarts with a new random phase only on the change into zoom, not when ZoomIn runs
		// again while already zoomed.
		if( !OnZoom ){
			ResetBreathAll();
		}

		OnZoom = true;
	}

	public void StartZoomOut( bool TmpReserveHideAfterZoomOut, bool TmpReserveReloadAfterZoomOut = false )
	{
		// OnZoom drops at once, so breathing and firing treat the camera as unzoomed while the
		// field of view widens. With a hide or reload queued the hidden overlay (2) shows at once;
		// otherwise the standing one (0) does.
		OnAnimZoom = true;
		AnimStateZoom = 2;
		OnZoom = false;

		ReserveHideAfterZoomOut = TmpReserveHideAfterZoomOut;
		ReserveReloadAfterZoomOut = TmpReserveReloadAfterZoomOut;

		Mng_Audios.instance.PlayOneShotAudioInPlay( "Play_Player_SniperGun_ZoomOut", false );

		if( ReserveHideAfterZoomOut || ReserveReloadAfterZoomOut ){
			ShowScope( 2 );
		}else{
			ShowScope( 0 );
		}
	}

	/// <summary>
	/// Disarms the bazooka and goes straight back to hidden at a 60 degree field of view, with the
	/// reload button shown again.
	/// </summary>
	void ZoomOutBazooka()
	{
		Mng_Audios.instance.PlayOneShotAudioInPlay( "Play_Player_SniperGun_ZoomOut", false );

		OnReadyBazooka.set( false );
		OnZoom = false;
		myPlayer.OnHide = true;
		SetCameraFieldOfView( 60f );
		ShowScope( 2 );

		Btn_Reload.SetActive( true );
	}

	void Click_BtnFire()
	{
		if( OnBlockController.get() > 0 ){
			return;
		}
		if( GameManager.gameState != GameState.Play ){
			return;
		}
		if( ( OnAnimZoom ) || ( myPlayer.Hiding ) || ( myPlayer.Reloading ) || ( myPlayer.Dead ) ){
			return;
		}
		if( ( Mng_KillOtherPlayer.instance != null ) && ( Mng_KillOtherPlayer.instance.OnKillOtherPlayer ) && ( !Mng_KillOtherPlayer.instance.OnFight.get() ) ){
			return;
		}

		if( !OnReadyBazooka.get() ){
			// A shot needs a player who is not already firing, has rounds and is out of cover.
			// While hidden, a non-zero controller type treats fire as a zoom press, and an empty
			// magazine starts a reload instead.
			if( !myPlayer.Firing ){
				if( myPlayer.GetCurrentBulletCount() > 0 ){
					if( myPlayer.OnHide ){
						if( ControllerType.get() != 0 ){
							Click_BtnZoom();
						}
					}else{
						// The recoil state is cleared before myPlayer.Fire, so FixedUpdate begins
						// the recoil sequence from state 0.
						ResetValuesInAnimFire();
						OnAnimFire = true;
						myPlayer.Fire();
					}
				}else{
					Click_BtnReload();
				}
			}else{
				// Held fire while a shot is still in progress can still zoom out of cover under
				// controller type 1.
				if( ( ControllerType.get() == 1 ) && ( myPlayer.OnHide ) ){
					Click_BtnZoom();		//When HideMove Off
				}
			}
		}else{
			// Bazooka shot. Click_BtnItem(0) must run while OnReadyBazooka is still true, because
			// that branch spends item 0 and starts its cooldown. After ZoomOutBazooka clears the
			// flag, the same call would arm the bazooka again instead.
			Click_BtnItem( 0 );

			// A paused time scale is set back to 1 before the shot.
			if( Time.timeScale <= 0f ){
				Time.timeScale = 1f;
			}

			ZoomOutBazooka();

			// Damage is the enemy pistol's maximum health times the class-4 health rate, plus 1%.
			float TmpBazookaBulletHealthDamage = Mng_Spawner.instance.MaxHealthOfEnemyPistol * Manager_CV.HealthRate_Enemy_Class4.get() * 1.01f;
			Vector3 StartPos = Tf_CameraMain.position;
			Vector3 StartDir = Tf_CameraMain.forward;

			//Check Object
			float TmpTargetDist = 0f;
			// The aim point is the first hit on the PlayerTarget layer along the camera's forward
			// ray, or a point 250 units ahead when nothing is hit; the distance then stays 0.
			Vector3 TargetPos;
			RaycastHit TmpHitTarget;
			if( Physics.Raycast( StartPos, StartDir, out TmpHitTarget, Mathf.Infinity, Manager_Layer.instance.layer_PlayerTarget ) ){
				TmpTargetDist = Vector3.Distance( StartPos, TmpHitTarget.point );
				TargetPos = TmpHitTarget.point;
			}else{
				TargetPos = Tf_CameraMain.TransformPoint( 0f, 0f, 250f );
			}
			
			// The round starts from an offset on the player (0.4 right, 1.785 up) but is aimed at
			// the camera's aim point, so it converges on what the scope shows.
			StartPos = myPlayer.TfMy.TransformPoint( 0.4f, 1.785f, 0.0f );
			StartDir = ( TargetPos - StartPos ).normalized;
			Mng_Effect.instance.CreatePlayerBazookaBullet( 0, TmpBazookaBulletHealthDamage, StartPos, StartDir, TmpTargetDist );

			Mng_Audios.instance.PlayOneShotAudioInPlay( "Play_Player_Bazooka_Fire", false );
			Mng_Audios.instance.PlayOneShotAudioInPlay( "Play_Player_Bazooka_Fly", false );
		}
	}

	void StopFire()
	{
		// Ends the recoil sequence and puts the scope back to normal scale.
		OnAnimFire = false;
		ResetValuesInAnimFire();
		SetSizeZoomScope( 0f, 0f );
	}

	void ResetValuesInAnimFire()
	{
		// With state 0, the next shot starts a fresh recoil sequence in FixedUpdate.
		AnimStateFire = 0;
		AnimRateFire = 0f;
		AnimTimeFire = 0f;
		TmpTimeFire = 0f;
		AccumulatedDelta_Up = 0f;
		ReboundPower = 0f;
		TmpReboundPower = 0f;
		ReboundSpeed = 0f;
		AccumulatedDelta_Down = 0f;
		OriginLocalPos = Vector3.zero;
	}

	void ShowPrgFireDelayTime()
	{
		OnShowPrgFireDelayTime = true;
		Prg_Firing.transform.gameObject.SetActive( true );
	}

	public void HidePrgFireDelayTime()
	{
		OnShowPrgFireDelayTime = false;
		Prg_Firing.transform.gameObject.SetActive( false );
	}

	void ShowPrgReload()
	{
		// Only raises the flag. FixedUpdate shows the reload panel once the player is actually
		// reloading.
		OnShowPrgReload = true;
	}

	public void Click_BtnHide()
	{		
		// Hide has its own block flag on top of the shared guards. Unlike the other buttons it
		// does not require Reloading to be false. A paused time scale is set back to 1 before
		// hiding.
		if( OnBlockHide.get() ){
			return;
		}

		if( OnBlockController.get() > 0 ){
			return;
		}
		if( GameManager.gameState != GameState.Play ){
			return;
		}
		if( ( OnAnimZoom ) || ( myPlayer.Hiding ) || ( myPlayer.Dead ) ){
			return;
		}

		if( Time.timeScale <= 0f ){
			Time.timeScale = 1f;
		}

		Hide();
	}

	public void Hide()
	{
		// Toggles cover. The fire-delay animation is cancelled first, so it can't re-zoom after
		// the player goes down.
		ResetAnimFireDelay();

		if( !OnReadyBazooka.get() ){
			if( !myPlayer.OnHide ){
				bool OnReloadTmp = false;
				if( myPlayer.GetCurrentBulletCount() <= 0 ){
					OnReloadTmp = true;
				}

				// A zoomed player can't hide at once. StartZoomOut queues the hide, plus a reload
				// when the magazine is empty, and FixedUpdate runs them when the zoom-out ends.
				if( !OnZoom ){
					if( !OnReloadTmp ){
						myPlayer.Hide( false );
					}else{
						Click_BtnReload();
					}
					ShowScope( 2 );
				}else{
					StartZoomOut( true, OnReloadTmp );
				}
			}else{
				// Already hidden: only a non-zero controller type stands up here; type 0 stands
				// through the zoom button.
				if( ControllerType.get() != 0 ){
					Stand();
				}
			}
		}else{
			ZoomOutBazooka();
		}
	}

	public void Stand()
	{
		// While reloading, the player stays down and the overlay is left as it is.
		if( !myPlayer.Reloading ){
			myPlayer.Appear( GetCameraXAngleRate() );
			ShowScope( 0 );
		}
	}

	public void Click_BtnReload()
	{
		// Reload has its own block flag and is refused while the bazooka is armed, on top of the
		// shared guards.
		if( OnBlockReload.get() ){
			return;
		}
		if( OnBlockController.get() > 0 ){
			return;
		}
		if( GameManager.gameState != GameState.Play ){
			return;
		}
		if( ( OnAnimZoom ) || ( myPlayer.Hiding ) || ( myPlayer.Reloading) || ( myPlayer.Dead ) ){
			return;
		}
		if( OnReadyBazooka.get() ){
			return;
		}

		Reload();
	}

	public void Reload()
	{
		// Runs without guards, and FixedUpdate calls it directly when reload is blocked. A hidden
		// player reloads at once; a standing, unzoomed one hides with the reload flag; a zoomed
		// one zooms out with both hide and reload queued.
		ShowScope( 2 );

		if( myPlayer.OnHide ){
			myPlayer.Reload();
		}else{
			if( !OnZoom ){
				myPlayer.Hide( true );
			}else{
				StartZoomOut( true, true );
			}
		}

		// The reload panel is tracked only when reloading is not blocked.
		if( !OnBlockReload.get() ){
			ShowPrgReload();
		}
	}

	public void RenewBulletUI()
	{
		// Shows rounds in the magazine, then reserve rounds for the current weapon type, such as
		// "3/20".
		UT_BulletCount.Text = Mng_Text.CombineString( new string[]{ myPlayer.GetCurrentBulletCount().ToString(), "/", myPlayer.PA.GetBulletCount( PlayerWeaponType ).ToString() } );
	}

	void SliderZoomDelegate( ref POINTER_INFO ptr )
	{
		if( GameManager.gameState != GameState.Play ){
			return;
		}
		if( ( OnAnimZoom ) || ( myPlayer.Hiding ) || ( myPlayer.Reloading ) || ( myPlayer.Dead ) ){
			return;
		}

		// The slider changes the zoom only in the scope view (state 1).
		if( LastScopeState.get() != 1 ){
			return;
		}

		if( ( ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE ) || ( ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG ) ){
			// The click plays each time the rounded magnification text changes, for example from
			// X7 to X8. Drags that stay within the same whole number stay silent.
			string TmpZoomRate = GetStringZoomRate( GetFOV( SD_Zoom.Value ) );
			if( !string.Equals( LastZoomRate, TmpZoomRate ) ){
				if( Setting.OnAudioEffect && AS_Zoom != null ){
					AS_Zoom.Play();
				}
				LastZoomRate = TmpZoomRate;
			}

			RefreshSDZoom();
		}
	}

	void RefreshSDZoom()
	{
		// Type 0 takes its field of view from the slider; other types use the fixed assault-rifle
		// field of view.
		if( PlayerWeaponType == 0 ){
			SetCameraFieldOfView( GetFOV( SD_Zoom.Value ) );
		}else{
			SetCameraFieldOfView( CVLevel.GetCameraFieldOfViewOfAssaultRifle() );
		}
	}

	float GetFOV( float SliderValue )
	{
		// Example: with Min 5 and Max 10, slider 0.5 gives lerp 7.5 and a field of view of 60/7.5
		// = 8 degrees, slider 0 gives 12 and slider 1 gives 6. If Max equals Min, the slider has
		// no effect.
		return ( 60f / ( Mathf.Lerp( MinZoomValue, MaxZoomValue, SliderValue ) ) );
	}

	void Click_BtnChangeWeapon()
	{
		// Flips between types 0 and 1; any other current type becomes 1 → 0 only via the switch,
		// so it becomes 0. The local PlayerWeaponType is kept in step with the player, and the
		// sway scale is set to match.
		int TmpPlayerWeaponType = 0;
		switch( myPlayer.PlayerWeaponType.get() )
		{
			case 0:
				TmpPlayerWeaponType = 1;
				break;
			case 1:
				TmpPlayerWeaponType = 0;
				break;
		}
		myPlayer.SetPlayerWeaponType( TmpPlayerWeaponType );
		PlayerWeaponType = TmpPlayerWeaponType;

		if( TmpPlayerWeaponType == 0 ){
			BreathRateByWeapon = 1f;
		}else{
			BreathRateByWeapon = 0.2f;
		}
	}

	public void Reset()
	{
		// Forgets the tracked finger and returns the player to the idle sit. It runs whenever
		// steering stops.
		lastFingerId = -1;
		myPlayer.IdleSit();
	}

	private void showThumbArea(Vector2 centerPositionThumbArea)
	{
		// Converts screen pixels into offsets from the screen center and stores them as the last
		// finger position. The showThumbFinger call that follows at the same point then gets a
		// zero delta, so the camera doesn't jump when a drag starts.
		centerPositionThumbArea.x -= ScreenWidth_Half;
		centerPositionThumbArea.y -= ScreenHeight_Half;
		Tf_ThumbArea.position = centerPositionThumbArea;
		Tf_ThumbFinger.position = centerPositionThumbArea;
		positionInitialThumbArea = centerPositionThumbArea;

		lastFingerPos = centerPositionThumbArea;
	}

	public float GetCameraXAngleRate()
	{
		// Turns the pitch into a rate that grows as the camera looks up. Pitch x below 180
		// (looking down) gives 50 − x; above 180 it gives (360 − x) + 50; the result is divided by
		// IntervalOfXAngle and multiplied by 0.8. With 90: 50 down gives 0, 20 down gives
		// 30/90×0.8 ≈ 0.27, and 10 up (350) gives 60/90×0.8 ≈ 0.53.
		float TmpXAngleReverseOfCamera = 0f;

		if( Tf_CameraMainParent.eulerAngles.x < 180f ){
			TmpXAngleReverseOfCamera = 50f - Tf_CameraMainParent.eulerAngles.x;
		}else{
			TmpXAngleReverseOfCamera = ( 360f - Tf_CameraMainParent.eulerAngles.x ) + 50f;
		}

		TmpXAngleReverseOfCamera = ( TmpXAngleReverseOfCamera / IntervalOfXAngle ) * 0.8f;

		return TmpXAngleReverseOfCamera;
	}

	Vector3 vTmp = Vector3.zero;
	private void showThumbFinger(Vector2 touchPositionFinger)
	{
		// SetCameraAngle reads the map section's limits, so the camera does not move until a map
		// section exists.
		if( Mng_Map.instance == null || Mng_Map.instance.mapSection == null ){
			return;
		}

		touchPositionFinger.x -= ScreenWidth_Half;
		touchPositionFinger.y -= ScreenHeight_Half;

		// Finger movement since the last step in center-relative pixels, then scaled to the
		// reference height.
		vTmp = touchPositionFinger - lastFingerPos;
		lastFingerPos = touchPositionFinger;

		myPlayer.AimSit();

		vTmp.x *= ScreenRate;
		vTmp.y *= ScreenRate;
		// Moves of 300 reference pixels or more are dropped as jumps, such as a switch to another
		// finger. lastFingerPos is already updated, so the next step continues from the new spot.
		if( vTmp.magnitude >= 300f ){
			return;
		}

		float tmpRotSpeed;
		// The scoped sniper uses the slow scoped speed; the rifle keeps the normal speed even when
		// zoomed.
		if( OnZoom || OnAnimZoom ){		// Zoom In
			if( PlayerWeaponType == 0 ) tmpRotSpeed = RotSpeedInZoom;	//Sniper
			else tmpRotSpeed = RotSpeedInNormal;	//AK47
		}else{	// Zoom Out
			tmpRotSpeed = RotSpeedInNormal;
		}

		// Acceleration makes the speed grow with drag length. With 0.1 and a 10-pixel move the
		// speed doubles (1 + 10×0.1).
		if( Acceleration > 0f ){
			float tmpMagnitude = vTmp.magnitude;
			if( tmpMagnitude > 0f )
				tmpRotSpeed *= ( 1 + ( tmpMagnitude * (Acceleration)  ) );
		}

		Vector3 tmpRot = Tf_CameraMainParent.eulerAngles;
		// Vertical drag lowers the pitch value, so a finger moving up turns the view up;
		// horizontal drag turns the yaw. Roll is zeroed, and the change scales with deltaTime.
		tmpRot.x -= vTmp.y * tmpRotSpeed * Time.deltaTime;
		tmpRot.y += vTmp.x * tmpRotSpeed * Time.deltaTime;
		tmpRot.z = 0f;
		SetCameraAngle( tmpRot );
	}

	private void SetCameraAngle( Vector3 TmpRot )
	{
		// Clamps relative to the starting rotation. The origin is subtracted, and negative parts
		// wrap once by adding 360. The map limits are relative angles in 0–360, where values above
		// 180 stand for negative ones, so which side of 180 an angle is on decides which
		// comparison applies.
		TmpRot -= OriginCameraRot;
		if( TmpRot.y < 0f ){
			TmpRot.y += 360f;
		}
		if( TmpRot.x < 0f ){
			TmpRot.x += 360f;
		}

		if( !myPlayer.Dead ){
			// Yaw example with LimitRotRight 60 and LimitRotLeft 300 (that is −60): relative yaw
			// 70 is clamped to 60; relative yaw 290 falls in the else branch, and since 290 < 300
			// it becomes 300.
			if( TmpRot.y < 180f ){
				if( Mng_Map.instance.mapSection.LimitRotRight < 180f ){
					if( TmpRot.y > Mng_Map.instance.mapSection.LimitRotRight ){
						TmpRot.y = Mng_Map.instance.mapSection.LimitRotRight;
					}
				}else{
					if( TmpRot.y + 360f > Mng_Map.instance.mapSection.LimitRotRight ){
						TmpRot.y = Mng_Map.instance.mapSection.LimitRotRight;
					}
				}

				if( ( TmpRot.y < Mng_Map.instance.mapSection.LimitRotLeft ) && ( Mng_Map.instance.mapSection.LimitRotLeft < 180f ) ){
					TmpRot.y = Mng_Map.instance.mapSection.LimitRotLeft;
				}
			}else{
				if( Mng_Map.instance.mapSection.LimitRotLeft > 180f ){
					if( TmpRot.y < Mng_Map.instance.mapSection.LimitRotLeft ){
						TmpRot.y = Mng_Map.instance.mapSection.LimitRotLeft;
					}
				}else{
					if( TmpRot.y - 360f < Mng_Map.instance.mapSection.LimitRotLeft ){
						TmpRot.y = Mng_Map.instance.mapSection.LimitRotLeft;
					}
				}

				if( ( TmpRot.y > Mng_Map.instance.mapSection.LimitRotRight ) && ( Mng_Map.instance.mapSection.LimitRotRight > 180f ) ){
					TmpRot.y = Mng_Map.instance.mapSection.LimitRotRight;
				}
			}

			// Pitch uses the same scheme: LimitRotUp takes the role of LimitRotRight and
			// LimitRotDown that of LimitRotLeft.
			if( TmpRot.x < 180f ){
				if( Mng_Map.instance.mapSection.LimitRotUp < 180f ){
					if( TmpRot.x > Mng_Map.instance.mapSection.LimitRotUp ){
						TmpRot.x = Mng_Map.instance.mapSection.LimitRotUp;
					}
				}else{
					if( TmpRot.x + 360f > Mng_Map.instance.mapSection.LimitRotUp ){
						TmpRot.x = Mng_Map.instance.mapSection.LimitRotUp;
					}
				}

				if( ( TmpRot.x < Mng_Map.instance.mapSection.LimitRotDown ) && ( Mng_Map.instance.mapSection.LimitRotDown < 180f ) ){
					TmpRot.x = Mng_Map.instance.mapSection.LimitRotDown;
				}
			}else{
				if( Mng_Map.instance.mapSection.LimitRotDown > 180f ){
					if( TmpRot.x < Mng_Map.instance.mapSection.LimitRotDown ){
						TmpRot.x = Mng_Map.instance.mapSection.LimitRotDown;
					}
				}else{
					if( TmpRot.x - 360f < Mng_Map.instance.mapSection.LimitRotDown ){
						TmpRot.x = Mng_Map.instance.mapSection.LimitRotDown;
					}
				}

				if( ( TmpRot.x > Mng_Map.instance.mapSection.LimitRotUp ) && ( Mng_Map.instance.mapSection.LimitRotUp > 180f ) ){
					TmpRot.x = Mng_Map.instance.mapSection.LimitRotUp;
				}
			}
		}else{
			// When dead, the map limits are ignored and fixed ranges apply: yaw stays within 10
			// degrees either side of the origin (350 to 10) and pitch between 320 and 50.
			if( TmpRot.y > 10f && TmpRot.y < 180f ){
				TmpRot.y = 10f;
			}else if( TmpRot.y < 350f && TmpRot.y > 180f ){
				TmpRot.y = 350f;
			}
			if( TmpRot.x > 50f && TmpRot.x < 180f ){
				TmpRot.x = 50f;
			}else if( TmpRot.x < 320f && TmpRot.x > 180f ){
				TmpRot.x = 320f;
			}
		}
		// The origin is added back and roll zeroed. The result goes to both the camera parent and
		// the control point, so the rig and the point it follows face the same way.
		TmpRot += OriginCameraRot;
		TmpRot.z = 0f;
		Tf_CameraMainParent.eulerAngles = TmpRot;
		Tf_ControlPoint.eulerAngles = TmpRot;
	}

	public void SetAimStandDistance( float TmpRate )
	{
		// Spreads the four crosshair ticks evenly around the center. Rate 0 uses the minimum
		// distance and 1 the maximum. Example: a standing sniper uses 100–150, so rate 0.5 puts
		// the ticks at ±125.
		float TmpDistance = Mathf.Lerp( StandAimDistanceMin, StandAimDistanceMax, TmpRate );
		Vector3 tmpPos = Vector3.zero;

		tmpPos.x = 0f;
		tmpPos.y = TmpDistance;
		Aim_Stand_Top.transform.localPosition = tmpPos;

		tmpPos.x = 0f;
		tmpPos.y = -TmpDistance;
		Aim_Stand_Bottom.transform.localPosition = tmpPos;

		tmpPos.x = TmpDistance;
		tmpPos.y = 0f;
		Aim_Stand_Right.transform.localPosition = tmpPos;

		tmpPos.x = -TmpDistance;
		tmpPos.y = 0f;
		Aim_Stand_Left.transform.localPosition = tmpPos;
	}

	void ShowScope( int Index )
	{
		LastScopeState.set( Index );

		// Every overlay is turned off first, so each case only needs to turn on what it shows.
		Aim_Normal.SetActive( false );

		for( int i = 0; i < Aim_ZoomIn.Length; ++i ){
			Aim_ZoomIn[i].SetActive( false );
		}
		Aim_Hide.SetActive( false );

		bool CrosshairOn = true;
		switch( Index )
		{
			// Standing: weapon type 0 uses wider crosshair spacing (100–150) than other types
			// (25–50), and the crosshair starts closed at rate 0.
			case 0:
				if( PlayerWeaponType == 0 ){
					StandAimDistanceMin = 100f;
					StandAimDistanceMax = 150f;
				}else{
					StandAimDistanceMin = 25f;
					StandAimDistanceMax = 50f;
				}
				Aim_Hide.SetActive( true );
				SetAimStandDistance( 0f );

				if( ControllerType.get() == 0 ){
					if( PlayerWeaponType == 0 ){	//Sniper
						Btn_Fire.transform.gameObject.SetActive( false );
						Btn_ZoomRight.SetActive( true );
					}else{							//Ak47
						Btn_Fire.transform.gameObject.SetActive( true );
						Btn_ZoomRight.SetActive( false );
					}
					Btn_ZoomLeft.SetActive( false );
					Btn_ZoomLeague.SetActive( false );
				}

				CrosshairOn = true;
				break;
			case 1:
				for( int i = 0; i < Aim_ZoomIn.Length; ++i ){
					Aim_ZoomIn[i].SetActive( true );
				}
				// The sniper or bazooka overlay and its sound. The reload button shows only when
				// reload is not blocked, and it is hidden while the bazooka is armed.
				if( !OnReadyBazooka.get() ){
					Mng_Audios.instance.PlayOneShotAudioInPlay( "Play_Player_SniperGun_ZoomIn", false );
					Aim_Sniper.SetActive( true );
					Aim_Bazooka.SetActive( false );
					if( !OnBlockReload.get() ){
						Btn_Reload.SetActive( true );
					}
				}else{
					Mng_Audios.instance.PlayOneShotAudioInPlay( "Play_Player_Bazooka_Zoom", false );
					Aim_Bazooka.SetActive( true );
					Aim_Sniper.SetActive( false );
					Btn_Reload.SetActive( false );
				}
				if( ControllerType.get() == 0 ){
					Btn_Fire.transform.gameObject.SetActive( true );
					Btn_ZoomRight.SetActive( false );
					Btn_ZoomLeft.SetActive( false );
					if( OnBlockHide.get() ){
						Btn_ZoomLeague.SetActive( true );
					}else{
						Btn_ZoomLeague.SetActive( false );
					}
				}
				CrosshairOn = false;
				break;
			case 2:
				Aim_Hide.SetActive( true );
				if( ControllerType.get() == 0 ){
					Btn_Fire.transform.gameObject.SetActive( false );
					Btn_ZoomRight.SetActive( true );
					Btn_ZoomLeft.SetActive( false );
					Btn_ZoomLeague.SetActive( false );
				}
				CrosshairOn = true;
				break;
		}

		// Runs after the per-state layout, so controller type 1 overrides it and always shows the
		// fire and left zoom buttons.
		switch( ControllerType.get() )
		{
			case 0:
				UI_LeftHandGuide.SetActive( true );
				break;
			case 1:
				UI_LeftHandGuide.SetActive( false );
				Btn_Fire.transform.gameObject.SetActive( true );
				Btn_ZoomRight.SetActive( false );
				Btn_ZoomLeft.SetActive( true );
				Btn_ZoomLeague.SetActive( false );
				break;
		}

		// Final rule for every state and type: the league zoom button is visible only while hiding
		// is blocked.
		if( !OnBlockHide.get() ){
			Btn_ZoomLeague.SetActive( false );
		}

		// The weapon model shows outside the scope view and is hidden in state 1.
		if( ( myPlayer != null ) && ( myPlayer.CA != null ) && ( myPlayer.CA.playerWeapon != null ) ){
			myPlayer.CA.playerWeapon.gameObject.SetActive( CrosshairOn );		// Sniper Off But Show weapon pointer
		}
	}

	void SetSizeZoomScope( float TmpRate, float EnlargeRate )
	{
		// Example: rate 0.5 with an enlarge rate of 0.2 gives scale 1.1; a rate or enlarge rate of
		// 0 gives 1.
		Aim_ZoomInParent.transform.localScale = Vector3.one * ( 1 + ( TmpRate * EnlargeRate ) );
	}

	//Breath
	void ResetBreathAll()
	{
		// Starts the sway phase at 0 or 180 degrees with equal odds, so the first swing can go
		// either way along the chosen line.
		if( UnityEngine.Random.Range( 0f, 1f ) <= 0.5f ){
			BreathDelta = 0f;
		}else{
			BreathDelta = 180f;
		}
		ResetBreathDirection();
	}

	//Breath
	void ResetBreathDirection()
	{
		// Speed and force each get ±10% randomness. The direction is a random angle of 15–75
		// degrees, so both parts are positive and the sway moves pitch and yaw together along a
		// diagonal.
		if( BreathRateByWeapon <= 0f) {
			BreathRateByWeapon = 1f;
		}
		TmpBreathSpeed = BreathSpeed * UnityEngine.Random.Range( 0.9f, 1.1f );
		TmpBreathForce = BreathForce * UnityEngine.Random.Range( 0.9f, 1.1f );

		float Degree = UnityEngine.Random.Range( 15f, 75f );
		BreathDirection = Vector3.zero;
		BreathDirection.x = Mathf.Cos( Degree / 180f * Mathf.PI );
		BreathDirection.y = Mathf.Sin( Degree / 180f * Mathf.PI );
		BreathDirection.Normalize();
	}

	//Breath
	void Breath()
	{
		// Scope sway while zoomed. It is called from FixedUpdate only when OnZoom is set, and it
		// writes the camera parent's rotation directly, without the map clamps.
		if( OnStopBreath ){
			return;
		}

		// Higher zoom slows and shrinks the sway. With min 5 and a current value of 10 the rate is
		// 2, so a type-0 weapon with scale 1 sways at half speed and half amplitude.
		float TmpValue = Mathf.Lerp( MinZoomValue, MaxZoomValue, SD_Zoom.Value );
		float SniperZoomRate = TmpValue / MinZoomValue;

		//Breath
		//Realistic Breath
		float TmpBreathRate = BreathRateByWeapon / SniperZoomRate;
		BreathDelta += ( Time.deltaTime * TmpBreathSpeed * TmpBreathRate );
		if( BreathDelta >= 360f ){
			BreathDelta -= 360f;
		}
		BreathCos = Mathf.Cos( BreathDelta / 180f * Mathf.PI );
		// A new direction is drawn each time the cosine turns from negative to positive, as the
		// phase passes 270 degrees. That happens once per cycle, so each cycle sways along a
		// different line.
		if( ( BreathCos > 0f ) && ( BreathLastCos < 0f ) ){
			ResetBreathDirection();
		}
		BreathLastCos = BreathCos;
		Vector3 TmpBreathRot = Tf_CameraMainParent.eulerAngles;
		// The rotation added each step is proportional to the cosine, so the camera drifts one way
		// for half a cycle and back for the other half.
		TmpBreathRot += ( BreathDirection * Time.deltaTime * BreathCos * TmpBreathForce * TmpBreathRate );
		Tf_CameraMainParent.eulerAngles = TmpBreathRot;
	}

	public PlayerPosition playerPosition;
	public void InitCameraPosAndRot( Vector3 TmpOriginCameraRot )
	{
		// Sets the camera height from the map section's player position: 2.25 on a roof and 2.75
		// on the ground, with an extra unit of pull-back on the ground.
		playerPosition = Mng_Map.instance.mapSection.playerPosition;

		switch( playerPosition )
		{
			case PlayerPosition.Roof:
				CameraHeight = 2.25f;
				break;
			case PlayerPosition.Ground:
				CameraHeight = 2.75f;
				break;
		}

		SetPosition_Tf_ControlPointParent();
		Tf_ControlPointParent.eulerAngles = TmpOriginCameraRot;
		Tf_ControlPoint.localPosition = Vector3.zero;

		DistanceBetweenCameraAndControlPoint = -2f;
		if( playerPosition == PlayerPosition.Ground ){
			DistanceBetweenCameraAndControlPoint += ( -1f );
		}

		// OriginCameraRot becomes the reference for SetCameraAngle's clamps. The camera is placed
		// directly, then Update runs once so the per-frame positioning applies straight away.
		OriginCameraRot = TmpOriginCameraRot;
		Tf_CameraMainParent.eulerAngles = TmpOriginCameraRot;
		SetCameraAngle( TmpOriginCameraRot );
		Tf_CameraMainParent.position = Tf_ControlPoint.TransformPoint( 1.0f, CameraHeight, DistanceBetweenCameraAndControlPoint );

		Update();
	}

	public Vector3 CameraPos = Vector3.zero;
	public float CameraHeight = 0f;

	void SetPosition_Tf_ControlPointParent()
	{
		// The control point stays 0.25 units to the left of player 0, in that player's local
		// space.
		Tf_ControlPointParent.position = Mng_Players.instance.players[0].TfMy.TransformPoint( -0.25f, 0f, 0f );
	}

	void Update()
	{
		if( ( OnSpecialMoveCamera ) || ( myPlayer.Dead ) ){
			return;
		}
		if( myPlayer.CA == null ){
			return;
		}

		SetPosition_Tf_ControlPointParent();

		// Touch steering runs only when nothing blocks the controller, the game is not stopped,
		// play is active and the joystick is not stopped.
		if( OnBlockController.get() <= 0 && !GameManager.OnStopAll && GameManager.gameState == GameState.Play && !OnStopJoystick ){
			TouchControlForJoystick();
		}

		bool OnStand = false;
		// Unzoomed, the pitch sets the pull-back and the control point height. Pitch 15–30 gives
		// −2; 30–180 (steeper down) gives −2.5 with the point 0.2 lower; otherwise (under 15 or
		// looking up) it gives −1.25. The ground adds −1. The base is set again every frame, so
		// the decrements below don't build up.
		if( !OnZoom ){
			float TmpXAngle = Tf_CameraMainParent.eulerAngles.x;
			if( TmpXAngle >= 15f && TmpXAngle < 30f ){
				Tf_ControlPoint.localPosition = Vector3.Slerp( Tf_ControlPoint.localPosition, Vector3.zero, Time.deltaTime * 15f );
				DistanceBetweenCameraAndControlPoint = -2f;
				if( playerPosition == PlayerPosition.Ground ){
					DistanceBetweenCameraAndControlPoint += ( -1f );
				}
			}else if( TmpXAngle >= 30f && TmpXAngle < 180f ){
				Tf_ControlPoint.localPosition = Vector3.Slerp( Tf_ControlPoint.localPosition, new Vector3( 0f, -0.2f, 0f ), Time.deltaTime * 15f );
				DistanceBetweenCameraAndControlPoint = -2.5f;
				if( playerPosition == PlayerPosition.Ground ){
					DistanceBetweenCameraAndControlPoint += ( -1f );
				}
			}else{
				Tf_ControlPoint.localPosition = Vector3.Slerp( Tf_ControlPoint.localPosition, new Vector3( 0f, -0.2f, 0f ), Time.deltaTime * 15f );
				DistanceBetweenCameraAndControlPoint = -1.25f;
				if( playerPosition == PlayerPosition.Ground ){
					DistanceBetweenCameraAndControlPoint += ( -1f );
				}
			}

			// Standing: a held touch marks the stand pose, and the character's local y is nudged
			// by up to ±0.00025 per frame following a PingPong. Hidden: one extra unit of
			// pull-back, except during the fire-delay animation.
			if( ( !myPlayer.OnHide ) && ( !myPlayer.Hiding ) ){
				if( ( hasTouchOnButton ) && ( !OnAnimFireDelay ) ){
					OnStand = true;
				}

				Vector3 TmpCharacterPos = myPlayer.CA.TfMy.localPosition;
				TmpCharacterPos.y += ( -0.5f + Mathf.PingPong( Time.time, 1f ) ) * 0.0005f;
				myPlayer.CA.TfMy.localPosition = TmpCharacterPos;
			}else if( !OnAnimFireDelay ){
				DistanceBetweenCameraAndControlPoint--;
			}

			// Reloading pulls back another unit and the damage animation another half unit, both
			// added on top of the values above.
			if( ( myPlayer.Reloading ) && ( !OnAnimFireDelay ) ){
				DistanceBetweenCameraAndControlPoint--;
			}

			if( myPlayer.OnDamagedAnim ){
				DistanceBetweenCameraAndControlPoint -= 0.5f;
			}
		}else if( ( PlayerWeaponType == 1 ) && ( !myPlayer.OnHide ) && ( !myPlayer.Hiding ) ){
			OnStand = true;
		}

		if( ( OnStand ) && ( !myPlayer.OnDamagedAnim ) ){
			myPlayer.AimStand( GetCameraXAngleRate() );
		}

		// The camera parent eases toward the point with a weight of 12 per second, so changes in
		// pull-back blend over several frames.
		Tf_CameraMainParent.position = Vector3.Slerp( Tf_CameraMainParent.position, Tf_ControlPoint.TransformPoint( 1.0f, CameraHeight, DistanceBetweenCameraAndControlPoint ), Time.deltaTime * 12f );
	}

	public void KillEnemyByCheat()
	{
		// Debug helper. It deals MaxHealth + 1 to one AIEnemyParent found in the scene, damages
		// one random training target, and in a league match hits opponent player 1 for 100 in the
		// head unless that player is hidden.
		AIEnemyParent[] AI_Array = FindObjectsOfType( typeof(AIEnemyParent) ) as AIEnemyParent[];
		if( ( AI_Array != null ) && ( AI_Array.Length > 0 ) ){
			int Selected_i = 0;
			int MinIndex = 99999999;
			for( int i = 1; i < AI_Array.Length; ++i ){
				if( ( AI_Array[i].gameObject.activeInHierarchy ) && ( AI_Array[i].AIIndex < MinIndex ) ){
					Selected_i = i;
					MinIndex = AI_Array[i].AIIndex;
				}
			}
			AIEnemyParent TmpAI = AI_Array[Selected_i];
			TmpAI.OnDamage( 0, TmpAI.MaxHealth + 1f, TmpAI.TfMy.position, Vector3.up, PartOfBody.Body, string.Empty, BulletType.AIToPlayerOrPlayerToAI, 0, AIAttackType.Sniper );
		}

		AITargetTraining[] AI_Array2 = FindObjectsOfType( typeof(AITargetTraining) ) as AITargetTraining[];
		if( ( AI_Array2 != null ) && ( AI_Array2.Length > 0 ) ){
			int Selected_i = UnityEngine.Random.Range( 0, AI_Array2.Length );
			AI_Array2[Selected_i].OnDamaged( 0, PartOfBody.Body, AI_Array2[Selected_i].transform.position, Vector3.zero );
		}

		if( ( Mng_Scenes.instance.playData.playType == PlayType.League ) && ( GameManager.gameState == GameState.Play ) ){
			if( !Mng_Players.instance.players[1].OnHide ){
				Mng_Players.instance.players[1].OnDamage( 100f, 100f, true, EnemyWeaponType.M24SWS, true, PartOfBody.Head, Vector3.zero );
			}
		}
	}

	public void StartDyingCamera( float AnimTimeDying )
	{
		// Runs only once. A zoomed camera starts zooming out first, so the death view is not shown
		// through the scope.
		if( OnDyingMoveCamera ){
			return;
		}
		OnDyingMoveCamera = true;

		if( OnZoom ){
			StartZoomOut( false, false );
			OnZoom = false;
		}

		StartCoroutine( StartDyingCameraInCoroutine( AnimTimeDying ) );
	}

	IEnumerator StartDyingCameraInCoroutine( float AnimTimeDying )
	{
		// Over half of AnimTimeDying, the camera moves with an ease-out-quart curve to a random
		// point 4 units behind the player and 1–2 up, looking at a random spot near the player's
		// base. It steps once per physics step.
		Vector3 OriginPos = Tf_CameraMainParent.position;
		Vector3 OriginRot = Tf_CameraMainParent.eulerAngles;

		Vector3 TargetPos_Move = myPlayer.TfMy.TransformPoint( UnityEngine.Random.Range( -1f, 1f ), UnityEngine.Random.Range( 1f, 2f ), -4f );
		Vector3 TargetPos_LookAt = myPlayer.TfMy.TransformPoint( 0f, UnityEngine.Random.Range( 0f, 0.5f ), UnityEngine.Random.Range( 0f, -0.5f ) );
		Vector3 TmpDir_Rot = ( TargetPos_LookAt - TargetPos_Move ).normalized;
		Vector3 TargetRot = Quaternion.LookRotation( TmpDir_Rot ).eulerAngles;

		// Unwrap example: origin yaw 350 and target 10 differ by 340, which is 180 or more, and
		// the origin is 180 or above, so the target becomes 370 and the lerp turns 20 degrees
		// across 360 instead of 340 degrees back.
		if( Mathf.Abs( OriginRot.y - TargetRot.y ) >= 180f ){
			if( OriginRot.y < 180f ){
				TargetRot.y -= 360f;
			}else{
				TargetRot.y = 360f + TargetRot.y;
			}
		}
		if( Mathf.Abs( OriginRot.x - TargetRot.x ) >= 180f ){
			if( OriginRot.x < 180f ){
				TargetRot.x -= 360f;
			}else{
				TargetRot.x = 360f + TargetRot.x;
			}
		}
		if( Mathf.Abs( OriginRot.z - TargetRot.z ) >= 180f ){
			if( OriginRot.z < 180f ){
				TargetRot.z -= 360f;
			}else{
				TargetRot.z = 360f + TargetRot.z;
			}
		}

		float AnimTime = AnimTimeDying * 0.5f;
		float DeltaTime = 0f;
		while( true ){
			DeltaTime += Time.deltaTime;
			// The rate is clamped at 1, so the last step lands exactly on the target before the
			// loop ends.
			float TmpRate = DeltaTime / AnimTime;
			if( TmpRate > 1f ){
				TmpRate = 1f;
			}
			
			float AnimRate = ThunderMath.GetAnimRate( TmpRate, ThunderEaseType.easeOutQuart );

			Tf_CameraMainParent.position = Vector3.Lerp( OriginPos, TargetPos_Move, AnimRate );
			Tf_CameraMainParent.eulerAngles = Vector3.Lerp( OriginRot, TargetRot, AnimRate );
			if( TmpRate >= 1f ){
				break;
			}
			
			yield return new WaitForFixedUpdate();
		}
	}

	//Determine whether some part of the finger contains the area, if it is on the area, do the move actions
	private void TouchControlForJoystick()
	{
		// Steers the camera from touches.
		int TouchCount = Input.touchCount;

		if ( TouchCount > 0)
		{
			isResetPreviously = false;
			hasTouchOnButton = false;

			// A single touch on UI stops steering and forgets the finger. With several touches the
			// UI check is skipped.
			if( ( TouchCount == 1 ) && ( UIManager.instance.DidAnyPointerHitUI() )){
				lastFingerId = -1;
				return;
			}
			
			// The leftmost touch, the one with the smallest x, is the one used among all touches.
			touch = Input.GetTouch(0);

			if( TouchCount > 1 ){
				for( int i = 1; i < TouchCount; ++i ){
					if( touch.position.x > Input.GetTouch(i).position.x ){
						touch = Input.GetTouch(i);
					}
				}
			}

			touchPositionFinger = touch.position;

			isHitOnRect = areaAvailable.Contains(touch.position);

			// A new finger in the area starts tracking and centers the thumb area on it, and the
			// same finger continues the drag. A tracked finger outside the area resets, and any
			// frame with no tracked touch resets the player to the idle sit.
			if ( isHitOnRect && lastFingerId == -1 ) {
				hasTouchOnButton = true;
				lastFingerId = touch.fingerId;
				showThumbArea( touchPositionFinger );
				showThumbFinger( touchPositionFinger );
			}else if( isHitOnRect && lastFingerId == touch.fingerId ){
				hasTouchOnButton = true;
				showThumbFinger( touchPositionFinger );
			}else if( lastFingerId == touch.fingerId ){
				Reset();
				isResetPreviously = true;
			}

			if( !hasTouchOnButton ){
				Reset();
				isResetPreviously = true;
			}
		}
		else
		{
			// When every finger lifts, Reset runs once. isResetPreviously keeps Reset and its idle
			// sit from running every frame.
			if( !isResetPreviously ){
				Reset();
				isResetPreviously = true;
			}
		}
	}

	void RenewPrgItems()
	{
		// Each active cooldown runs for 20 seconds. Example: after 5 seconds the bar shows 0.25
		// and the text "15.0". At 20 the bar is full again, the clock goes idle at -1 and the
		// count text comes back.
		for( int i = 0; i < UseTimeItems.Length; ++i ){
			if( UseTimeItems[i] >= 0f ){
				UseTimeItems[i] += Time.deltaTime;

				if( UseTimeItems[i] >= 20f ){
					UseTimeItems[i] = 20f;
				}
				if( UseTimeItems[i] < 20f ){
					float TmpValue = UseTimeItems[i] / 20f;
					Prg_Items[i].Value = TmpValue;
					UT_ItemCount[i].Text = ( 20f - UseTimeItems[i] ).ToString("N1");
				}else{
					Prg_Items[i].Value = 1f;
					UseTimeItems[i] = -1f;
					RenewItemCount();
				}
			}
		}
	}

	void FixedUpdate()
	{
		// Item cooldowns keep running during special camera moves; everything below is skipped
		// while one plays.
		RenewPrgItems();

		if( OnSpecialMoveCamera ){
			return;
		}

		Vector3 TmpCharacterRot = Vector3.zero;
		// The character's yaw follows the camera, or the players' parent once the player is dead,
		// turning with a slerp weight of 20 per second.
		if( !myPlayer.Dead ){
			if( OnZoom ){
				Breath();
			}

			TmpCharacterRot.y = Tf_CameraMainParent.eulerAngles.y;

			// WasteTime grows only during a fight and only while no zoom animation, hiding, reload
			// or shot is in progress.
			if( GameManager.OnFight ){
				if( ( !OnAnimZoom ) && ( !myPlayer.Hiding ) && ( !myPlayer.Reloading ) && ( !myPlayer.Firing ) ){
					WasteTime += Time.deltaTime;
				}
			}
		}else{
			TmpCharacterRot.y = Mng_Players.instance.PlayersParent.eulerAngles.y;
		}

		if( myPlayer.CA != null ){
			myPlayer.CA.TfMy.rotation = Quaternion.Slerp( myPlayer.CA.TfMy.rotation, Quaternion.Euler( TmpCharacterRot ), Time.deltaTime * 20f );
		}

		//Zoom
		if( OnAnimZoom ){
			// State 0 waits until the player's Hiding flag is false, then calls ZoomIn. State 1
			// narrows the field of view toward the rifle target and then shows the standing
			// overlay.
			if( AnimStateZoom == 0 ){
				if( !myPlayer.Hiding ){
					ZoomIn();
				}
			}else if( AnimStateZoom == 1 ){
				float TargetFOV = CVLevel.GetCameraFieldOfViewOfAssaultRifle();
				float TmpFOVIn = CameraMain.fieldOfView;
				// Narrows by 360 degrees per second. Example: from 60 to a 30 degree target takes
				// 30/360 ≈ 0.08 s.
				TmpFOVIn -= Time.deltaTime * 360f;
				if( TmpFOVIn <= TargetFOV ){
					TmpFOVIn = TargetFOV;
				}
				SetCameraFieldOfView( TmpFOVIn );
				if( TmpFOVIn <= TargetFOV ){
					OnAnimZoom = false;
					ShowScope( 0 );
					RefreshSDZoom();
				}
			}else if( AnimStateZoom == 2 ){
				float TmpFOVOut = CameraMain.fieldOfView;
				// Widens by 360 degrees per second up to 60. Example: from 8 degrees it takes
				// 52/360 ≈ 0.14 s.
				TmpFOVOut += Time.deltaTime * 360f;
				if( TmpFOVOut > 60f ){
					TmpFOVOut = 60f;
				}
				SetCameraFieldOfView( TmpFOVOut );
				if( TmpFOVOut >= 60f ){
					OnAnimZoom = false;
					// Queued actions run here once the zoom-out is complete: a plain hide, a
					// guarded reload, or a direct Reload when reloading is blocked.
					if( ReserveHideAfterZoomOut ){
						if( !ReserveReloadAfterZoomOut ){
							myPlayer.Hide( false );
						}else if( !OnBlockReload.get() ){
							Click_BtnReload();
						}else{
							Reload();
						}
						ShowScope( 2 );
					}
				}
			}
		}

		//Fire
		if( OnAnimFire ){
			if( AnimStateFire == 0 ){
				if( !myPlayer.Hiding ){
					// State 0 waits until the player's Hiding flag is false. The fire-delay bar is
					// skipped when the magazine is empty or a league fight has not started.
					RenewBulletUI();

					bool OnShowFireDelay = true;
					if( myPlayer.GetCurrentBulletCount() <= 0 ){
						OnShowFireDelay = false;
					}
					if( ( OnShowFireDelay ) && ( Mng_Scenes.instance.playData.playType == PlayType.League ) && ( Mng_KillOtherPlayer.instance != null ) && ( Mng_KillOtherPlayer.instance.OnKillOtherPlayer ) && ( !Mng_KillOtherPlayer.instance.OnFight.get() ) ){
						OnShowFireDelay = false;
					}
					if( OnShowFireDelay ){
						ShowPrgFireDelayTime();
					}

					AnimStateFire = 1;
					// AnimRateFire stretches every recoil phase by this weapon's fire delay over
					// the minimum. Example: twice the minimum doubles each phase.
					AnimRateFire = myPlayer.FireDelayTime.get() / AbilitiesData.MinFireDelayTimeOfCharacter();
					AnimTimeFire = Supporter.ConvertFromAdobeTimeToUnityTime( CVPlay.AdobeTime_AnimFireDelay_DelayAfterFire ) * AnimRateFire;
					TmpTimeFire = 0f;
				}
			}else{
				bool OnStopFire = false;
				// Any state after 0 ends the sequence as soon as the player hides or a zoom
				// animation starts.
				if( ( !myPlayer.OnHide ) && ( !OnAnimZoom ) ){
					if( AnimStateFire == 1 ){
						TmpTimeFire += Time.deltaTime;
						if( TmpTimeFire >= AnimTimeFire ){
							TmpTimeFire = AnimTimeFire;
						}
						float TmpFireRate = TmpTimeFire / AnimTimeFire;
						// State 1: the scope grows with the phase's progress, but only while
						// zoomed. At the end it moves to state 2 with a rebound power of 25 that
						// falls to 0 over the new phase time.
						if( OnZoom ){
							SetSizeZoomScope( TmpFireRate, CVPlay.EnlargingRateScopeAnimShot );
						}
						if( TmpFireRate >= 1f ){
							SetSizeZoomScope( TmpFireRate, CVPlay.EnlargingRateScopeAnimShot );
							AnimStateFire = 2;
							AccumulatedDelta_Up = 0f;
							AnimTimeFire = Supporter.ConvertFromAdobeTimeToUnityTime( CVPlay.AdobeTime_AnimFireDelay_ReboundUp ) * AnimRateFire;
							ReboundPower = 25f;
							TmpReboundPower = ReboundPower;
							ReboundSpeed = ReboundPower / AnimTimeFire;
						}
					}else if( AnimStateFire == 2 ){
						// State 2 lifts the view. The power falls linearly from 25 to 0, so the
						// total lift is about 25 × AnimTimeFire / 2 degrees, and it is recorded in
						// AccumulatedDelta_Up.
						float DeltaUp = TmpReboundPower * Time.deltaTime;
						AccumulatedDelta_Up += DeltaUp;
						Vector3 TmpRotUp = Tf_CameraMainParent.eulerAngles;
						TmpRotUp.x -= DeltaUp;
						Tf_CameraMainParent.eulerAngles = TmpRotUp;
						TmpReboundPower -= Time.deltaTime * ReboundSpeed;
						if( TmpReboundPower <= 0f ){
							AnimStateFire = 3;
							TmpTimeFire = 0f;
							AnimTimeFire = Supporter.ConvertFromAdobeTimeToUnityTime( CVPlay.AdobeTime_AnimFireDelay_DelayAfterReboundUp ) * AnimRateFire;
						}
					}else if( AnimStateFire == 3 ){
						// State 3 waits, then starts the return if rounds remain or starts a
						// reload otherwise.
						TmpTimeFire += Time.deltaTime;
						if( TmpTimeFire >= AnimTimeFire ){
							if( myPlayer.GetCurrentBulletCount() > 0 ){
								AnimStateFire = 4;
								AccumulatedDelta_Down = 0f;
								AnimTimeFire = Supporter.ConvertFromAdobeTimeToUnityTime( CVPlay.AdobeTime_AnimFireDelay_ReboundDown ) * AnimRateFire;
								// The return speed rises linearly from 0 to MaxReboundPower over
								// AnimTimeFire. That area, MaxReboundPower × AnimTimeFire / 2,
								// equals AccumulatedDelta_Up, so the camera returns to its
								// pre-shot pitch. Example: a 5 degree lift over 0.25 s gives a
								// maximum of 40 degrees per second.
								float MaxReboundPower = AccumulatedDelta_Up * 2f / AnimTimeFire;
								TmpReboundPower = 0f;
								ReboundSpeed = MaxReboundPower / AnimTimeFire;
							}else{
								Click_BtnReload();
							}
						}
					}else if( AnimStateFire == 4 ){
						TmpReboundPower += Time.deltaTime * ReboundSpeed;
						float DeltaDown = TmpReboundPower * Time.deltaTime;
						// The last step is trimmed so the total return never exceeds the lift, and
						// the scope shrinks back in proportion.
						if( AccumulatedDelta_Down + DeltaDown >= AccumulatedDelta_Up ){
							DeltaDown = AccumulatedDelta_Up - AccumulatedDelta_Down;
						}
						AccumulatedDelta_Down += DeltaDown;
						if( AccumulatedDelta_Down >= AccumulatedDelta_Up ){
							AccumulatedDelta_Down = AccumulatedDelta_Up;
						}
						SetSizeZoomScope( 1f - ( AccumulatedDelta_Down / AccumulatedDelta_Up ), CVPlay.EnlargingRateScopeAnimShot );
						Vector3 TmpRotDown = Tf_CameraMainParent.eulerAngles;
						TmpRotDown.x += DeltaDown;
						Tf_CameraMainParent.eulerAngles = TmpRotDown;
						if( AccumulatedDelta_Down >= AccumulatedDelta_Up ){
							SetSizeZoomScope( 0f, 0f );
							AnimStateFire = 5;
							TmpTimeFire = 0f;
							AnimTimeFire = Supporter.ConvertFromAdobeTimeToUnityTime( CVPlay.AdobeTime_AnimFireDelay_DelayAfterReboundDown ) * AnimRateFire;
						}
					}else if( AnimStateFire == 5 ){
						// State 5 waits, then ends the sequence. A scoped shot zooms out and
						// queues a zoom-in for later; an empty magazine with reload allowed
						// reloads instead.
						TmpTimeFire += Time.deltaTime;
						if( TmpTimeFire >= AnimTimeFire ){
							bool OnReloadTmp = false;
							if( ( !OnBlockReload.get() ) && ( myPlayer.GetCurrentBulletCount() <= 0 ) ){
								OnReloadTmp = true;
							}
							OnStopFire = true;
							if( !OnReloadTmp ){
								if( OnZoom ){
									ReserveZoomAfterFireDelay = true;
									StartZoomOut( false, false );
								}else{
									ReserveZoomAfterFireDelay = false;
								}

								// The 0.4 s fire-delay animation plus the 0.15 s refocus must fit
								// in the player's remaining fire delay. Example: 0.275 s remaining
								// gives a rate of 2, so they become 0.2 and 0.075. The casing
								// appears at 60% of the animation, timed on the player's
								// fire-delay clock.
								float RemainFireDelayTime = myPlayer.FireDelayTime.get() - myPlayer.DeltaFireDelayTime;
								float AnimTimeFireDelay = 0.4f;
								AnimTimeOfFocusAfterFireDelay = 0.15f;
								float TotalAnimTime = AnimTimeFireDelay + AnimTimeOfFocusAfterFireDelay;
								if( TotalAnimTime >= RemainFireDelayTime ){
									float ReduceRate = TotalAnimTime / RemainFireDelayTime;
									AnimTimeFireDelay /= ReduceRate;
									AnimTimeOfFocusAfterFireDelay /= ReduceRate;
								}
								StopTimeAnimFireDelay = myPlayer.DeltaFireDelayTime + AnimTimeFireDelay;
								SpawnTimeCasing = myPlayer.DeltaFireDelayTime + ( AnimTimeFireDelay * 0.6f );
								myPlayer.CA.PlayAnim_FireDelay( AnimTimeFireDelay );
								Mng_Audios.instance.PlayOneShotAudioInPlay( "Play_Player_SniperGun_FireDelay", 0.5f, false );
								OnAnimFireDelay = true;
								AnimStateFireDelay = 0f;
							}else{
								Click_BtnReload();
							}
						}
					}
				}else{
					OnStopFire = true;
				}

				if( OnStopFire ){
					StopFire();
				}
			}
		}

		//FireDelay
		if( OnAnimFireDelay ){
			// Fire-delay animation: spawn the casing when its time comes, then start refocusing
			// (state 1), then wait for the refocus to finish (state 2). Once firing ends, it
			// clears and zooms back in if that was queued and the player is still standing.
			if( AnimStateFireDelay == 0f ){
				if( ( SpawnTimeCasing > 0f ) && ( myPlayer.DeltaFireDelayTime >= SpawnTimeCasing ) ){
					myPlayer.CA.playerWeapon.SpawnCasing( PlayerWeaponType );
					SpawnTimeCasing = 0f;
				}
				if( myPlayer.DeltaFireDelayTime >= StopTimeAnimFireDelay ){
					myPlayer.FocusTargetAfterFireDelay( GetCameraXAngleRate(), AnimTimeOfFocusAfterFireDelay );
					AnimStateFireDelay = 1f;
				}
			}else if( AnimStateFireDelay == 1f ){
				if( !myPlayer.OnAnimFocusTargetAfterFireDelay ){
					AnimStateFireDelay = 2f;
				}
			}else if( !myPlayer.Firing ){
				ResetAnimFireDelay();
				if( ( ReserveZoomAfterFireDelay ) && ( !myPlayer.OnHide ) && ( !myPlayer.Hiding ) ){
					StartZoomIn();
				}
			}
		}

		if( OnShowPrgFireDelayTime ){
			if( myPlayer.Firing ){
				// Example: 0.5 s into a 2 s delay the bar shows 0.25, the text shows "1.5" and the
				// crosshair opens to sin(0.25π) ≈ 0.71. It closes again as the delay ends.
				float TmpDelayRate = myPlayer.DeltaFireDelayTime / myPlayer.FireDelayTime.get();
				Prg_Firing.Value = TmpDelayRate;
				UT_FireDelay.Text = ( myPlayer.FireDelayTime.get() - myPlayer.DeltaFireDelayTime ).ToString("N1");
				float TmpAimRate = Mathf.Sin( TmpDelayRate * Mathf.PI );
				SetAimStandDistance( TmpAimRate );
			}else{
				HidePrgFireDelayTime();
			}
		}

		if( OnShowPrgReload ){
			// The reload panel appears once Reloading starts. It closes, restoring the zoom-out
			// aim and bullet count, once the player is neither hiding nor reloading.
			if( !UI_Reload.activeInHierarchy ){
				if( myPlayer.Reloading ){
					UI_Reload.SetActive( true );
					UI_AimZoomOut.SetActive( false );
				}
			}else{
				Prg_Reload.Value = 1f - ( myPlayer.TmpReloadTime / myPlayer.MaxReloadTime.get() );
				UT_Reload.Text = myPlayer.TmpReloadTime.ToString("N1");
			}

			if( ( !myPlayer.Hiding ) && ( !myPlayer.Reloading ) ){
				UI_Reload.SetActive( false );
				UI_AimZoomOut.SetActive( true );
				RenewBulletUI();
				OnShowPrgReload = false;
			}
		}
	}

	void ResetAnimFireDelay()
	{
		OnAnimFireDelay = false;
		AnimStateFireDelay = 0f;
	}

	public bool IsAvailableCloseUpCamera()
	{
		// A close-up is refused while everything is stopped or during any zoom.
		bool TmpIsAvailableCamera = true;
		if( GameManager.OnStopAll ){
			TmpIsAvailableCamera = false;
		}else{
			if( ( OnZoom ) || ( OnAnimZoom ) ){
				TmpIsAvailableCamera = false;
			}
		}

		return TmpIsAvailableCamera;
	}

	public void CloseUpCamera( GameObject GO_Target, Vector3 TargetPos, CloseUpType closeupType )
	{
		// The close-up coroutine runs only when the game is not already stopped.
		if( !GameManager.OnStopAll ){
			StartCoroutine( CloseUpCameraInCoroutine( GO_Target, TargetPos, closeupType ) );
		}
	}

	IEnumerator CloseUpCameraInCoroutine( GameObject GO_Target, Vector3 TargetPos, CloseUpType closeupType )
	{
		// Shows the weapon model during the close-up even when zoomed. It is hidden again at the
		// end only if the camera is still zoomed.
		if( OnZoom ){				//Not show Weapon pointer in closeup camera
			myPlayer.CA.playerWeapon.gameObject.SetActive( true );		// Sniper Off But Show weapon pointer
		}

		// Stops play and blocks the controller through SetPlayUI until the camera returns.
		SetPlayUI( false );

		float Distance = 0f;
		switch( closeupType )
		{
			case CloseUpType.Enemy:
				Distance = 5f;
				break;
			case CloseUpType.Helicopter:
				Distance = 20f;
				break;
		}
		// The stand-off distance grows as the field of view narrows. Example: zoomed to 6 degrees,
		// an enemy close-up sits 5 × 60/6 = 50 units from the target.
		Distance *= ( 60f / CameraMain.fieldOfView );

		Vector3 TmpDir = ( TargetPos - Tf_CameraMainParent.position ).normalized;
		Vector3 PosTarget = TargetPos - ( TmpDir * Distance );
		Vector3 RotTarget = Quaternion.LookRotation( TmpDir ).eulerAngles;

		Vector3 PosOrigin = Tf_CameraMainParent.position;
		Vector3 RotOrigin = Tf_CameraMainParent.eulerAngles;

		float AnimTimeGoToTarget = 1f;
		float AnimTimeDelay = 1.5f;
		switch( closeupType )
		{
			case CloseUpType.Enemy:
				AnimTimeGoToTarget = 1f;
				AnimTimeDelay = 1.5f;
				break;
			case CloseUpType.Helicopter:
				AnimTimeGoToTarget = 0.5f;
				AnimTimeDelay = 0.5f;
				break;
		}

		// Unwraps each axis as in the dying camera, so the lerp turns the short way round.
		if( Mathf.Abs( RotOrigin.y - RotTarget.y ) >= 180f ){
			if( RotOrigin.y < 180f ){
				RotTarget.y -= 360f;
			}else{
				RotTarget.y = 360f + RotTarget.y;
			}
		}
		if( Mathf.Abs( RotOrigin.x - RotTarget.x ) >= 180f ){
			if( RotOrigin.x < 180f ){
				RotTarget.x -= 360f;
			}else{
				RotTarget.x = 360f + RotTarget.x;
			}
		}
		if( Mathf.Abs( RotOrigin.z - RotTarget.z ) >= 180f ){
			if( RotOrigin.z < 180f ){
				RotTarget.z -= 360f;
			}else{
				RotTarget.z = 360f + RotTarget.z;
			}
		}

		//Move
		float TmpTime = 0f;
		while( true ){
			TmpTime += Time.deltaTime;
			float TmpRate = TmpTime / AnimTimeGoToTarget;
			// sin(π·r/2) eases the move out: it starts fast and slows to a stop at r = 1.
			float SinRate = Mathf.Sin( TmpRate * 0.5f * Mathf.PI );
			if( TmpRate >= 1f ){
				SinRate = 1f;
			}
			Tf_CameraMainParent.position = Vector3.Lerp( PosOrigin, PosTarget, SinRate );
			Tf_CameraMainParent.eulerAngles = Vector3.Lerp( RotOrigin, RotTarget, SinRate );

			if( SinRate >= 1f ){
				// TmpTime stays at the end of the move, so the return loop resumes from rate 1.
				TmpTime = AnimTimeGoToTarget;
				break;
			}

			yield return new WaitForFixedUpdate();
		}

		//Show Tag
		if( ( closeupType == CloseUpType.Enemy ) && ( GO_Target != null ) ){
			AIEnemyParent aiEnemy = GO_Target.GetComponent<AIEnemyParent>();
			if( aiEnemy != null ){
				aiEnemy.ShowTag();

				if( ( aiEnemy.enemyCategory == EnemyCategory.Boss ) || ( aiEnemy.enemyCategory == EnemyCategory.MiddleBoss ) ){
					if( Mng_Effect.instance != null ){
						Mng_Effect.instance.Show_AppearBoss();
					}
				}
			}
		}

		yield return new WaitForSeconds( AnimTimeDelay );

		//Delayed tracking target point for helicopter
		if( closeupType == CloseUpType.Helicopter ){
			// Helicopter close-ups return to the map section's player start rotation instead of
			// the rotation at the start, after unwrapping against the close-up rotation.
			RotOrigin = Mng_Map.instance.mapSection.Tf_PlayerPos[0].eulerAngles;
			if( Mathf.Abs( RotOrigin.y - RotTarget.y ) >= 180f ){
				if( RotOrigin.y < 180f ){
					RotTarget.y -= 360f;
				}else{
					RotTarget.y = 360f + RotTarget.y;
				}
			}
			if( Mathf.Abs( RotOrigin.x - RotTarget.x ) >= 180f ){
				if( RotOrigin.x < 180f ){
					RotTarget.x -= 360f;
				}else{
					RotTarget.x = 360f + RotTarget.x;
				}
			}
			if( Mathf.Abs( RotOrigin.z - RotTarget.z ) >= 180f ){
				if( RotOrigin.z < 180f ){
					RotTarget.z -= 360f;
				}else{
					RotTarget.z = 360f + RotTarget.z;
				}
			}
		}

		//Return Camera
		while( true ){
			// The rate goes on from 1 to 2, so sin(π·r/2) falls from 1 back to 0 and the return
			// mirrors the move in the same time. Negative values are clamped to 0.
			TmpTime += Time.deltaTime;
			float TmpRate = TmpTime / AnimTimeGoToTarget;
			float SinRate = Mathf.Sin( TmpRate * 0.5f * Mathf.PI );
			if( SinRate < 0f ){
				SinRate = 0f;
			}
			Tf_CameraMainParent.position = Vector3.Lerp( PosOrigin, PosTarget, SinRate );
			Tf_CameraMainParent.eulerAngles = Vector3.Lerp( RotOrigin, RotTarget, SinRate );

			if( SinRate <= 0f ){
			   break;
			}

			yield return new WaitForFixedUpdate();
		}
		// The exact start position and rotation are restored after the loop.
		Tf_CameraMainParent.position = PosOrigin;
		Tf_CameraMainParent.eulerAngles = RotOrigin;

		if( OnZoom ){			//Not show Weapon pointer in closeup camera
			myPlayer.CA.playerWeapon.gameObject.SetActive( false );		// Sniper Off But Show weapon pointer
		}

		SetPlayUI( true );

		yield break;
	}

	public void SetPlayUI( bool TurnOn )
	{
		// False marks a special camera move, which makes Update and the camera part of FixedUpdate
		// return early; it also stops the game, turns the effects UI off and adds one to the
		// controller block. True reverses each of these, so calls must come in pairs.
		OnSpecialMoveCamera = !TurnOn;

		if( GameManager.instance != null ){
			if( TurnOn ){
				GameManager.instance.StopStopAll();
			}else{
				GameManager.instance.StartStopAll();
			}
		}
		Mng_Effect.instance.SetPlayUI( TurnOn );
		SetActive( TurnOn );
	}

	public void ShowHitPoint( SpecialShotEffectType TmpSpecialShotEffectType, PartOfBody enemyPart = PartOfBody.Body ){
		// Plain hits show the hit marker with a caption key per body part; kill-streak types show
		// only their caption. The key is localized before it is shown.
		string Tmp_Caption = string.Empty;
		switch( TmpSpecialShotEffectType ){
			case SpecialShotEffectType.Off:
				UIHitPoint.Show( enemyPart );
				switch( enemyPart ){
					case PartOfBody.Head:
						Tmp_Caption = "HeadShot";
						break;
					case PartOfBody.Arm_L:
					case PartOfBody.Arm_R:
						Tmp_Caption = "ArmShot";
						break;
					case PartOfBody.Hand_L:
					case PartOfBody.Hand_R:
						Tmp_Caption = "HandShot";
						break;
					case PartOfBody.Thigh_L:
					case PartOfBody.Thigh_R:
						Tmp_Caption = "ThighShot";
						break;
					case PartOfBody.Leg_L:
					case PartOfBody.Leg_R:
						Tmp_Caption = "LegShot";
						break;
					case PartOfBody.Body:
					case PartOfBody.Ass:
					default:
						Tmp_Caption = "BodyShot";
						break;
				}
				break;
			case SpecialShotEffectType.DoubleKill:
				Tmp_Caption = "DoubleKill";
				break;
			case SpecialShotEffectType.TrippleKille:
				Tmp_Caption = "TrippleKille";
				break;
			case SpecialShotEffectType.MultiKill:
				Tmp_Caption = "MultiKill";
				break;
		}
		UIHitPointMessage.Show( Localization.instance.Get( Tmp_Caption ) );
	}

	public void ShowCriticalMessage( float TmpCriticalRate )
	{
		// Shows the rate as a percentage. Example: 0.25 gives "25" followed by "%".
		UICriticalMessage.Show( Mng_Text.CombineString( new string[]{ Localization.instance.Get( "CriticalFire" ), ( TmpCriticalRate * 100f ).ToString(), "%" } ) );
	}

	void Click_BtnItem0()
	{
		// While the bazooka is armed this button does nothing; firing spends the item instead.
		if( !OnReadyBazooka.get() ){
			Click_BtnItem( 0 );
		}
	}

	void Click_BtnItem1()
	{	
		Click_BtnItem( 1 );
	}

	void Click_BtnItem2()
	{
		Click_BtnItem( 2 );
	}

	//Result : Message
	void Click_BtnItem( int ItemType )
	{
		// Uses an item after its own block flag and the shared guards. Outside the 0–2 range the
		// count stays 0 and the item popup opens.
		if( OnBlockConsumableItems.get() ){
			return;
		}

		if( OnBlockController.get() > 0 ){
			return;
		}
		if( ( GameManager.gameState != GameState.Play ) || ( GameManager.OnStopAll ) ){
			return;
		}

		int TmpCount = 0;
		switch( ItemType )
		{
			case 0:
				TmpCount = GameData.user.Item0.get() + TutoItemCount[0].get();
				break;
			case 1:
				TmpCount = GameData.user.Item1.get() + TutoItemCount[1].get();
				break;
			case 2:
				TmpCount = GameData.user.Item2.get() + TutoItemCount[2].get();
				break;
		}

		if( TmpCount > 0 ){
			string Msg_Tmp = string.Empty;
			float TmpTime = UseTimeItems[ItemType];
			// An item still cooling down is refused with the time notice.
			if( TmpTime < 0f ){
				bool OnActive = false;

				switch( ItemType )
				{
					case 0:
						// The first use of item 0 arms the bazooka and returns before anything is
						// spent or a cooldown starts. The item is spent when the bazooka fires,
						// through the armed branch below.
						if( !OnReadyBazooka.get() ){		// Active Sniper Bazooka
							if( !myPlayer.Reloading ){
								if( Time.timeScale <= 0f ){
									Time.timeScale = 1f;
								}

								OnReadyBazooka.set( true );
								myPlayer.OnHide = false;
								if( OnZoom ){
									myPlayer.CA.PlayAnim_IdleSit();
								}
								ZoomIn();
								return;
							}else{
								Msg_Tmp = "UseItemError_Reloading";
							}
						}else{
							OnActive = true;
						}
						break;
					case 1:
						// The medkit heals 0.5 only below maximum health.
						if( myPlayer.CurrentHealth < myPlayer.PA.MaxHealth ){		// Active Medkit
							OnActive = true;

							myPlayer.Heal( 0.5f );
							Mng_Effect.instance.CreateHealEffect( myPlayer.TfMy.position, myPlayer.TfMy.eulerAngles, true );
							Mng_Audios.instance.PlayOneShotAudioInPlay( "Play_Player_Heal", false );
						}else{
							Msg_Tmp = "UseItemError_MaxHealth";
						}
						break;
					case 2:
						// Time slow to 0.2 starts only when the timer scale is exactly 1, so it
						// can't stack.
						if( Mng_Timer.TimeScale == 1f ){							// Active TimeSlow
							if( Time.timeScale <= 0f ){
								Time.timeScale = 1f;
							}
							OnActive = true;

							Mng_Audios.instance.PlayOneShotAudioInPlay( "Play_Player_Slow_Start", false );
							Mng_Timer.SetTimeScale( 0.2f );

							Vector3 TmpPos = new Vector3( 0f, 0f, 100f );
							Mng_Pooling.instance.GetGameObject( PoolingListType.EffectsMiddle, "Effect_SlowOn", TmpPos, Quaternion.identity, false, false, true );
						}else{
							Msg_Tmp = "UseItemError_Time";
						}
						break;
				}

				if( OnActive ){
					switch( ItemType )
					{
						case 0:
							// When tutorial copies exist, the whole tutorial count is cleared by
							// this one use and the saved count is untouched. Otherwise the saved
							// count drops by one, floored at 0, and the game data is saved.
							if( TutoItemCount[0].get() <= 0 ){
								GameData.user.Item0.Add( -1 );
								if( GameData.user.Item0.get() < 0 ){
									GameData.user.Item0.set( 0 );
								}
								GameData.SaveGameData();
							}else{
								TutoItemCount[0].set( 0 );
							}
							break;
						case 1:
							if( TutoItemCount[1].get() <= 0 ){
								GameData.user.Item1.Add( -1 );
								if( GameData.user.Item1.get() < 0 ){
									GameData.user.Item1.set( 0 );
								}
								GameData.SaveGameData();
							}else{
								TutoItemCount[1].set( 0 );
							}
							break;
						case 2:
							if( TutoItemCount[2].get() <= 0 ){
								GameData.user.Item2.Add( -1 );
								if( GameData.user.Item2.get() < 0 ){
									GameData.user.Item2.set( 0 );
								}
								GameData.SaveGameData();
							}else{
								TutoItemCount[2].set( 0 );
							}
							break;
					}
					RenewItemCount();

					// Starts the 20 second cooldown and counts the use.
					UseTimeItems[ItemType] = 0f;
					UseCountItems[ItemType].Add( 1 );
					Msg_Tmp = string.Empty;
				}
			}else{
				Msg_Tmp = "UseItemError_Time";
			}

			if( !string.IsNullOrEmpty( Msg_Tmp ) ){
				if( Manager_UIInPlay.instance != null ){
					Manager_UIInPlay.instance.ShowNotice( Localization.instance.Get( Msg_Tmp ) );
				}
			}
		}else{
			// With none owned, the lobby popup for consumable items opens if it exists.
			if( Mng_PopupInLobby.instance != null ){
				Mng_PopupInLobby.instance.Show_PopupConsumableItems();
			}
		}
	}

	public Vector3 MainCameraPosToUICameraPos( Vector3 TmpPos, float LayerIndex = 0f, bool IgnoreBackward = false )
	{
		// Projects a world point through the main camera into UI space. Viewport z above 0 means
		// in front of the camera. A point behind is mirrored by negation, or sent to the pooling
		// position when IgnoreBackward is set. z is replaced with LayerIndex.
		TmpPos = CameraMain.WorldToViewportPoint( TmpPos );
		if( TmpPos.z > 0f ){
			TmpPos = CameraUI.ViewportToWorldPoint( TmpPos );
		}else if( !IgnoreBackward ){
			TmpPos = CameraUI.ViewportToWorldPoint( TmpPos );
			TmpPos *= -1f;
		}else{
			TmpPos = CVPlay.GetPositionOfPoolingObjects();
		}
		TmpPos.z = LayerIndex;					

		return TmpPos;
	}

	public void DamagedCamera( bool IsCritical )
	{
		if( GameManager.gameState != GameState.Play ){
			return;
		}
		if( GameManager.OnStopAll ){
			return;
		}

		// Critical hits shake twice as hard, 0.2 against 0.1, at the same speed, and only during
		// active, unstopped play.
		float ShakeSpeed = 0.2f;
		float ShakeAmount = 0f;
		if( IsCritical ){
			ShakeAmount = 0.2f;
		}else{
			ShakeAmount = 0.1f;
		}

		shakeCamera.StartShakeByDamage( ShakeSpeed, ShakeAmount );
	}

	public void ShowUIMuzzle()
	{
		// A new flash starts only when none is showing.
		if( !GO_Muzzle.activeInHierarchy ){
			StartCoroutine( ShowUIMuzzleInCoroutine() );
		}
	}

	IEnumerator ShowUIMuzzleInCoroutine()
	{
		// Each flash gets a random roll and stays for 0.06 seconds.
		Vector3 angle = new Vector3( 0f, 0f, FrequentFunction.GetRandomValue( 0f, 360f ) );
		GO_Muzzle.transform.localEulerAngles = angle;

		GO_Muzzle.SetActive( true );
		yield return new WaitForSeconds( 0.06f );
		GO_Muzzle.SetActive( false );
	}
}
