/*
 * Runs a player-versus-player stage. StartKillOtherPlayer activates the object, can attach a
 * stage-wall copy to each player wall, places shooting ranges and floors, and moves the main
 * camera to a point near player 1 with a narrow field of view. FixedUpdate then drives one shared
 * timer through camera states (hold, ease back, short pause) and after that through a repeating
 * cycle of an 8 s countdown and a fight of up to 10 s. StartFight and StopFight switch between
 * those phases, and StopFight also starts a coroutine that reloads or hides the players.
 */
using UnityEngine;
using System.Collections;

public class Mng_KillOtherPlayer : MonoBehaviour {

	// Mng_KillOtherPlayer is only an instance in stage of KillOtherPlayer
	private static Mng_KillOtherPlayer s_Instance = null;
	/// <summary>
	/// Unity's FindObjectOfType(Type) returns only active objects, and Init deactivates this one,
	/// so the lookup finds it only while it is active or once the reference has been cached.
	/// </summary>
	public static Mng_KillOtherPlayer instance {
		get {
			// check!
			if(s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(Mng_KillOtherPlayer)) as Mng_KillOtherPlayer;
			}
			return s_Instance;
		}
	}

	//------------------------------------------------------------------------------
	private const float CameraAnimTime_WatchOtherPlayer = 2f;
	private const float CameraAnimTime_Moving = 1f;
	private const float CameraAnimTime_Waiting = 0.25f;
	public const int MinFieldOfView = 5;

	//------------------------------------------------------------------------------
	public GameObject[] ShootingRange;

	//------------------------------------------------------------------------------
	public PlayerWall[] PlayerWall0;
	public PlayerWall[] PlayerWall1;
	
	public GameObject[] PlayerFloors;

	//------------------------------------------------------------------------------
	// OnKillOtherPlayer
	public bool OnKillOtherPlayer = false;

	// OnFight
	// Local, not sync
	public SBool  OnFight;

	// Local, not sync
	public SInt RoundIndex;
	/// <summary>
	/// Single timer shared by every phase: camera states, countdown and fight. Each phase change
	/// resets it to 0, so it always measures time since the current phase began.
	/// </summary>
	private float DeltaTimeOfRound = 0f;

	// Camera Animation
	private Vector3 CameraPosOrigin;
	private Vector3 CameraPosTarget;

	/// <summary>
	/// Whole-second value from the previous countdown tick; the number and sound fire only when it
	/// changes, which is once per second.
	/// </summary>
	private int LastSavedTimeCount = 0;
	private int CameraAnimState = 0;

	//------------------------------------------------------------------------------
	public void Init() {
		this.OnKillOtherPlayer = false;
		this.gameObject.SetActive(false);
	}

	//------------------------------------------------------------------------------
	public void StartKillOtherPlayer() {
		this.gameObject.SetActive(true);
		// On!
		this.OnKillOtherPlayer = true;
		this.OnFight.set(false);
		// Round Index
		this.RoundIndex.set(-1);
		// RoundIndex -1 means no fight has started yet. The first StartFight raises it to 0, and
		// StopFight and PlayAnimInCoroutine test it to tell the end of the intro apart from a
		// fought round.
		this.DeltaTimeOfRound = 0f;

		// 레슬링 경기장 스타일과 같이 Wall을 만드는 경우 사용
		GameObject Pf_Stage_Wall = null;
		if(Mng_Map.instance != null) {
			Pf_Stage_Wall = Mng_Map.instance.Pf_LeagueStageWall;
		}
		// Player0, Player1
		Vector3 TmpPos = PlayerWall0[0].transform.position;
		TmpPos.x = (PlayerWall0.Length / 2f)  * 3.175f;
		for(int i=0; i<PlayerWall0.Length; i++) {
			PlayerWall0[i].Init(i, TmpPos);
			TmpPos.x += 3.175f;

			if(Pf_Stage_Wall != null) {
				GameObject TmpGO;
				// Each copy is cloned at the wall's pose, parented to it and given a fixed local
				// rotation, so it follows the wall afterwards.
				TmpGO = (GameObject)Instantiate(Pf_Stage_Wall, PlayerWall0[i].transform.position, PlayerWall0[i].transform.rotation);
				if(TmpGO != null) {
					TmpGO.transform.parent = PlayerWall0[i].transform;
					TmpGO.transform.localEulerAngles = new Vector3(-90f, 180f, 90f);
				}
			}
		}
		TmpPos = PlayerWall1[0].transform.position;
		TmpPos.x = (PlayerWall1.Length / 2f)  * 3.175f;
		for(int i=0; i<PlayerWall1.Length; i++) {
			PlayerWall1[i].Init(i, TmpPos);
			TmpPos.x += 3.175f;

			if(Pf_Stage_Wall != null) {
				GameObject TmpGO;
				TmpGO = (GameObject)Instantiate(Pf_Stage_Wall, PlayerWall1[i].transform.position, PlayerWall1[i].transform.rotation);
				if(TmpGO != null) {
					TmpGO.transform.parent = PlayerWall1[i].transform;
					TmpGO.transform.localEulerAngles = new Vector3(-90f, 180f, 90f);
				}
			}
		}
		// Deactive!
		if(Pf_Stage_Wall != null) {
			// The source is deactivated only after both loops, so every copy was cloned while it
			// was still active and keeps that state.
			Pf_Stage_Wall.SetActive(false);
		}



		// Camera
		// Turn on Special move!
		Mng_Controller.instance.OnSpecialMoveCamera = true;
		CameraPosOrigin = Mng_Controller.instance.CameraMain.transform.position;
		// Point 1.9 up and 12.5 forward in player 1's local space. The camera jumps here at
		// MinFieldOfView, while CameraPosOrigin keeps the view to return to.
		CameraPosTarget = Mng_Players.instance.players[1].transform.TransformPoint(new Vector3(0f, 1.9f, 12.5f));
		Mng_Controller.instance.CameraMain.transform.position = CameraPosTarget;
		
		Mng_Controller.instance.CameraMain.fieldOfView = MinFieldOfView;
		CameraAnimState = 1;

		// Effect
		Mng_Effect.instance.SetPlayUI(false);

		// ShootingRange
		if(ShootingRange != null) {
			for(int i=0; i<ShootingRange.Length; i++) {
				// Needs Mng_Map.SelectMapSection to have chosen mapSection already, with at least
				// as many Tf_PlayerPos entries as ShootingRange objects.
				ShootingRange[i].transform.position = Mng_Map.instance.mapSection.Tf_PlayerPos[i].position;
				ShootingRange[i].transform.eulerAngles = Mng_Map.instance.mapSection.Tf_PlayerPos[i].eulerAngles;
			}
		}

		// PlayerFloors
		if(PlayerFloors != null) {
			for(int i=0; i<PlayerFloors.Length; i++) {
				if(PlayerFloors[i] != null) {
					PlayerFloors[i].transform.parent = Mng_Players.instance.players[i].transform;
					PlayerFloors[i].transform.localPosition = new Vector3(0f, -0.16f, 0f);
				}
			}
		}
	}

	//------------------------------------------------------------------------------
	private void FixedUpdate() {
		if(this.OnKillOtherPlayer == false)	return;
		if(GameManager.gameState != GameState.Play)	return;

		// RoundTime
		this.DeltaTimeOfRound += Mng_Timer.DeltaTime;

		// CameraAnimState
		//	0 : Waiting
		//	1 : Watch other Player
		//	2 : Move to Default position
		//	3 : Waiting
		if(this.CameraAnimState == 0) {
			// Out of a fight the timer counts the 8 s countdown. In a fight it caps the round at
			// 10 s, after which StopFight resets the timer and the countdown starts again, so
			// rounds keep repeating.
			if(this.OnFight.get() == false) {
				// SetTimeCountUI
				int OneOffset = 3;
				float fTime = 8f - this.DeltaTimeOfRound;
				
				// The cast truncates: at 5.5 s elapsed fTime is 2.5 and TmpValue is 2, so the UI
				// shows 3. The numbers 3, 2 and 1 cover elapsed time in (5,6], (6,7] and (7,8].
				int TmpValue = (int)(fTime);
				if(TmpValue <= OneOffset-1) {
					if(LastSavedTimeCount != TmpValue) {
						// HidePrgReloadTimeInLeague
						Manager_UIInPlay.instance.HidePrgReloadTimeInLeague();
						// 카운트 다운
						// ShowUITimeCount
						Manager_UIInPlay.instance.ShowUITimeCount((TmpValue + 1).ToString(), Color.white, false);
						Mng_Audios.instance.PlayOneShotAudioInPlay("Play_LeagueCountDown".ToString(), 0.05f, false);
					}
				}
				else {
					// RenewPrgReloadTimeInLeague
					float FillAmount = this.DeltaTimeOfRound / (8f - OneOffset);
					// Until the number countdown starts, the bar fills over 5 s: at 2 s elapsed
					// FillAmount is 0.4 and the label reads 3.0.
					if(FillAmount >= 1f)	FillAmount = 1f;
					Manager_UIInPlay.instance.RenewPrgReloadTimeInLeague(FillAmount, (8f - OneOffset - this.DeltaTimeOfRound).ToString("N1"));
				}
				LastSavedTimeCount = TmpValue;

				if(this.DeltaTimeOfRound >= 8f) {
					// ShowUITimeCount
					Manager_UIInPlay.instance.ShowUITimeCount(Localization.instance.Get("TimeToFight"), Color.red, true);

					// StartFight
					this.StartFight();
				}
			}
			else {
				// check wait time
				if(this.DeltaTimeOfRound >= 10f) {
					// StopFight
					this.StopFight(true);
				}
			}
		}
		else if(CameraAnimState == 1) {
			if(this.DeltaTimeOfRound >= CameraAnimTime_WatchOtherPlayer) {
				this.CameraAnimState = 2;
				this.DeltaTimeOfRound = 0f;
			}
		}
		else if(CameraAnimState == 2) {
			// Lerp
			float fWeight = this.DeltaTimeOfRound / CameraAnimTime_Moving;
			if(fWeight > 1f)	fWeight = 1f;
			// Sin
			float fSin = Mathf.Sin(fWeight * 0.5f * Mathf.PI);
			
			// fSin eases out: at fWeight 0.5 it is about 0.707, so the camera has covered about
			// 71% of the way back and the field of view is about 43.9 (5 + 55 × 0.707).
			Mng_Controller.instance.CameraMain.transform.position = Vector3.Lerp(CameraPosTarget, CameraPosOrigin, fSin);
			Mng_Controller.instance.CameraMain.fieldOfView = Mathf.Lerp(MinFieldOfView, 60f, fSin);
			
			if(fWeight >= 1f) {
				this.CameraAnimState = 3;
				this.DeltaTimeOfRound = 0f;
				Manager_UIInPlay.instance.HideUILeagueStarting();
				Mng_Effect.instance.SetPlayUI(true);
			}
		}
		else {
			// for check
			if(this.DeltaTimeOfRound >= CameraAnimTime_Waiting) {
				// Ends the intro. StopFight(true) runs while RoundIndex is still -1, so its
				// coroutine hides the players without delay, and state 0 then starts the
				// countdown.
				this.CameraAnimState = 0;
				// Turn off Special move!
				Mng_Controller.instance.OnSpecialMoveCamera = false;
				// StopFight
				this.StopFight(true);
			}
		}
	}
	//------------------------------------------------------------------------------
	public void StartFight() {
		this.RoundIndex.Add(1);
		OnFight.set(true);
		this.DeltaTimeOfRound = 0f;

		// HidePrgReloadTimeInLeague
		Manager_UIInPlay.instance.RenewUIRoundIndex();
		Manager_UIInPlay.instance.HidePrgReloadTimeInLeague();

		for(int i=0; i<Mng_Players.instance.players.Length; i++) {
			Mng_Players.instance.players[i].StartNextRound();
		}

		// Audio
		Mng_Audios.instance.PlayOneShotAudioInPlay("Play_StartFightInLeague".ToString(), false);

		LastSavedTimeCount = -1;
	}

	//------------------------------------------------------------------------------
	public void StopFight(bool RightNowAnim) {
		OnFight.set(false);
		this.DeltaTimeOfRound = 0f;
		if(RoundIndex.get() >= 0) {
			// SetMyRoundText
			Manager_UIInPlay.instance.RenewUIRoundIndex();
		}

		// HideSniperLights
		Mng_Effect.instance.HideSniperLights();

		if(GameManager.gameState == GameState.Play) {
			float WaitingTime = 0f;
			if(RightNowAnim) {
				WaitingTime = 0f;
			}
			else {
				WaitingTime = 1f;
			}
			StartCoroutine(PlayAnimInCoroutine(WaitingTime));
		}
	}
	//------------------------------------------------------------------------------
	private IEnumerator PlayAnimInCoroutine(float DelayTime) {
		if(DelayTime > 0f) {
			// Delay	
			yield return new WaitForSeconds(DelayTime);
		}

		// Animation - Player0
		if(RoundIndex.get() >= 0) {
			// After a fought round, player 0 reloads through Mng_Controller and player 1 hides
			// with true. After the intro, both hide, with player 1 using false. A player in a
			// damaged animation is skipped.
			if(Mng_Players.instance.players[0].OnDamagedAnim == false) {
				// Reload
				Mng_Controller.instance.Reload();
			}
			if(Mng_Players.instance.players[1].OnDamagedAnim == false) {
				// Hide
				Mng_Players.instance.players[1].Hide(true);
			}
		}
		else {
			if(Mng_Players.instance.players[0].OnDamagedAnim == false) {
				// Hide
				Mng_Controller.instance.Hide();
			}
			if(Mng_Players.instance.players[1].OnDamagedAnim == false) {
				// Hide
				Mng_Players.instance.players[1].Hide(false);
			}
		}
	}

}
