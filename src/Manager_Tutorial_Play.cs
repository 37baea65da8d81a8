/*
 * Runs scripted tutorials during play. Each public Start method checks that the message box
 * manager exists, marks GameManager as in a tutorial, records a tutorial type, clears
 * OnClearTutorial and starts a coroutine. Each coroutine polls game state once per fixed update.
 * It shows dialogues, arrows, rings and guide lines taken from Mng_MessageBox, switches HUD parts
 * and controller flags on and off, and waits for the player's action before the next step. Most
 * coroutines finish by calling Die(true), which hides CameraUIDefault and destroys this object.
 * The training flow also narrows the camera's rotation limits around each target with
 * CloseCameraAngle and restores the limits saved earlier by SaveCameraOriginAngle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Manager_Tutorial_Play : MonoBehaviour {

		
	/// <summary>
	/// Camera raycasts use these masks. layerMaskTrainingTarget tells when the player is aiming at
	/// a training target. layerMaskEnemies picks out the soldier under the crosshair in the hide
	/// tutorial.
	/// </summary>
	public LayerMask layerMaskTrainingTarget, layerMaskEnemies;
	/// <summary>
	/// These are HUD roots that tutorials hide so only the taught control is visible, then show
	/// again step by step. UI_Aim is also pulsed in scale at the start of training.
	/// </summary>
	public GameObject UI_TopLeft, UI_TopRight, UI_BottomRight, UI_ZoomInOut, UI_DamagedBlood, UI_Scopes, UI_Aim;
	/// <summary>
	/// These scene anchors supply the world positions for the rings and arrows placed over the fire
	/// button, the hide button and the pause button.
	/// </summary>
	public GameObject TutoRingPos_Fire, TutoRingPos_Hide, TutoArrowPos_Pause;
	/// <summary>
	/// Copies of the map section's four rotation limits, written by SaveCameraOriginAngle and put
	/// back by OpenCameraAngle. They hold whatever was current at save time, so saving must happen
	/// before the first CloseCameraAngle.
	/// </summary>
	private float LimitRotRight_Origin, LimitRotLeft_Origin, LimitRotUp_Origin, LimitRotDown_Origin;


	
	private static Manager_Tutorial_Play s_Instance = null;
	/// <summary>
	/// Lazy lookup: the first read searches the scene with FindObjectOfType and caches the result.
	/// If nothing is found it returns null and searches again on the next read. After Die destroys
	/// the object, Unity's overloaded equality treats the cached reference as null, so it is looked
	/// up again.
	/// </summary>
	public static Manager_Tutorial_Play instance {
		get {
			if(s_Instance == null){
				s_Instance = FindObjectOfType(typeof(Manager_Tutorial_Play)) as Manager_Tutorial_Play;
			}			
      return s_Instance;
		}
	}

	/// <summary>
	/// Outside a tutorial the object is always removed, whatever the argument. During a tutorial
	/// only an explicit Die(true) removes it. Removal also hides CameraUIDefault, which most Start
	/// methods switch on.
	/// </summary>
	public void Die(bool DoDie=false){
		if(!GameManager.instance.OnTutorial){
			DoDie = true;
		}
		if(DoDie) {
			GameManager.instance.CameraUIDefault.SetActive(false);
			Destroy(gameObject);
		}
	}


	/// <summary>
	/// Entry point for the shooting-range training. It returns without effect when the message box
	/// manager is missing, because every later step draws its dialogues and pointers from it.
	/// tutorialType stays Off for this flow, while the other flows record their own type.
	/// </summary>
	public void StartTutorialTraining() {
		if(Mng_MessageBox.instance==null) {
			return;
		}

		// 튜토리얼로 시작
		GameManager.instance.OnTutorial = true;
		GameManager.instance.tutorialType = TutorialType.Off;
		GameManager.instance.OnClearTutorial = false;

		// 버튼들은 보이지 않도록
		UI_TopLeft.SetActive(false);
		UI_TopRight.SetActive(false);
		UI_BottomRight.SetActive(false);
		Mng_Controller.instance.Btn_Hide.gameObject.SetActive(false);
		Mng_Controller.instance.Btn_Reload.SetActive(false);
		UI_ZoomInOut.SetActive(false);

		GameManager.instance.CameraUIDefault.SetActive(true);
		
		// TutorialInCoroutine시작
		StartCoroutine(TutorialTrainingInCoroutine());
	}

	/// <summary>
	/// Clears the flag that the training coroutine polls after asking the server for data by OS ID.
	/// In this class nothing else sets it back to false, so that wait ends only through this
	/// method.
	/// </summary>
	public void DontLoadGooglePlayData() {
		OnCheckGoogleIDLoad = false;
	}

	/// <summary>
	/// Set to true right before LoadDataOSID is requested, then polled every fixed update until it
	/// is cleared.
	/// </summary>
	bool OnCheckGoogleIDLoad = false;
	/// <summary>
	/// Full training script. It waits for Play, optionally waits for the server load, shows the
	/// intro and pulses the aim mark. It then runs three rounds for target indices 0, 1 and 2. Each
	/// round spawns a target, draws a guide line to it and waits until the camera ray hits the
	/// training layer. It then narrows the camera cone, waits for zoom and waits for the kill. The
	/// first two rounds also teach hiding, and the second adds a zoom-slider step. It finishes with
	/// an achievement, a forced reload, a closing dialogue, saving and a return to the lobby.
	/// </summary>
	IEnumerator TutorialTrainingInCoroutine() {

		// This call is paired with DontBeBackButtonMessageBoxQuit just before the final Die, so
		// the setting covers the whole training.
		Mng_MessageBox.instance.BeBackButtonMessageBoxQuit();

		// Both values are screen rates; the Vector2 converts to a Vector3 with z set to 0.
		// PosRateTop positions the small dialogue, and PosRateLine is the anchor passed to every
		// guide line.
		Vector3 PosRateTop = new Vector2(0.5f,0.85f);
		Vector3 PosRateLine = new Vector3(0.1f,0.7f);

		// 대화창들
		DialogueInPlay dialogueLarge = Mng_MessageBox.instance.GetDialogue(true);
		DialogueInPlay dialogueSmall = Mng_MessageBox.instance.GetDialogue(false);

		// Breathing sway and the joystick are frozen from the start. The joystick is released only
		// once the player is told to move toward the first target.
		Mng_Controller.instance.OnStopBreath = true;
		Mng_Controller.instance.OnStopJoystick = true;

		
		// This must run before any CloseCameraAngle, because OpenCameraAngle restores exactly
		// these saved values after each round.
		SaveCameraOriginAngle();
		
		// 대화 시작
		dialogueLarge.Clear();
		while(true) {
			if(GameManager.gameState==GameState.Play)
				break;
			yield return new WaitForFixedUpdate();
		}		
	
		// 구글 ID 확인
		if(Manager_GameCenter.Instance!=null && Manager_GameCenter.Instance.IsLogIn()) {
			string OSID = Manager_GameCenter.Instance.GetID();
			if(!string.IsNullOrEmpty(OSID)) {
				OnCheckGoogleIDLoad = true;
				GameServerManager.Instance.LoadDataOSID(OSID);
				while(true) {
					if(!OnCheckGoogleIDLoad)
						break;
					yield return new WaitForFixedUpdate();
				}
			}
		}
		
		// Three lines are queued on the large dialogue. The loop after Show ends only when the
		// dialogue's GameObject is no longer active in the hierarchy.
		dialogueLarge.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get("Tuto_Fire_0"), new Vector2(0.5f,0.5f), true, true));
		dialogueLarge.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get("Tuto_Fire_1"), new Vector2(0.5f,0.5f), true, true));
		dialogueLarge.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get("Tuto_Fire_2"), new Vector2(0.5f,0.5f), true, true));
		dialogueLarge.Show();
		while(true) {
			if (!dialogueLarge.gameObject.activeInHierarchy) {
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		
		// 이졔부터 조준하여 발사해보세요
		dialogueSmall.Clear();
		dialogueSmall.AddDialogue(new DialogueContent(DialogueCharacter.Off, Localization.instance.Get("Tuto_Fire_3"), PosRateTop,true,false));
		dialogueSmall.Show();

		// 조준선에 화살표를 가리킴
		TutoArrowForTouch TAFT = Mng_MessageBox.instance.GetTutoArrowForTouch();
		if(TAFT!=null){
			// The arrow sits 20 units right and 20 below the aim mark, at an angle of 135 degrees.
			// DontMove and CopyBtnLayer keep it fixed and draw it on the aim mark's layer.
			ArrowData AD = new ArrowData(UI_Aim.transform.position+new Vector3(20f,-20f,0f), 135f, null, null);
			TAFT.AddArrowData(AD);
			TAFT.DontMove();
			TAFT.Show();
			TAFT.CopyBtnLayer(UI_Aim);

			// Pulse loop: Rate climbs from 0 to 1 over one second, and sin(Rate*pi) goes 0, 1, 0,
			// so the scale goes 1, 2, 1. For example, at 0.5 s Rate is 0.5, the sine is 1 and the
			// scale is 2. Each time Rate reaches 1 the timer resets and LoopCount rises, so five
			// pulses take about five seconds.
			float DeltaTime=0f;
			int LoopCount=0;
			int MaxLoopCount=5;
			while(true){
				
				// BorderButton 보여주기
				DeltaTime += Time.deltaTime;
				float Rate = DeltaTime / 1f;
				if(Rate>1f){
					Rate = 1f;
				}
				float AnimRate = Mathf.Sin(Rate*3.1415927f);
				UI_Aim.transform.localScale = Vector3.one * Mathf.Lerp(1f,2f,AnimRate);
				if(Rate>=1f){
					DeltaTime = 0f;
					LoopCount++;
					if(LoopCount>=MaxLoopCount){
						break;
					}
				}
				yield return new WaitForFixedUpdate();
			}
			TAFT.Die(false);
			// A short pause after the arrow goes, before the movement instruction appears.
			yield return new WaitForSeconds(0.5f);
		}


		// 왼쪽 룰벤트 움직이도록 함.
		Mng_Controller.instance.OnStopJoystick = false;
		
		dialogueSmall.Clear();
		dialogueSmall.AddDialogue(new DialogueContent(DialogueCharacter.Off, Localization.instance.Get("Tuto_Fire_4"), PosRateTop,true,false));
		dialogueSmall.Show();

		// 조준선에 손가락을 가리킴
		TutoFinger TmpTutoFinger = Mng_MessageBox.instance.GetTutoFinger(Mng_Controller.instance.UI_LeftHandGuide.transform.position, true);

		// Index into listTargetTraningSpawnInfo. The three rounds use 0, 1 and 2, and the same
		// index later finds the target's position for CloseCameraAngle.
		int TargetTrainingIndex = 0;
		Mng_TargetTraining.instance.SpawnTargetForTutorial(TargetTrainingIndex);
		Tutorial_Line tutorialLine = Mng_MessageBox.instance.GetTutorialLine();
		tutorialLine.Show(Mng_TargetTraining.instance.listTargetTraningSpawnInfo[TargetTrainingIndex].aiTargetTraining, PosRateLine);
		
		// 목표물을 조준시
		RaycastHit hit;
		// Polled every fixed update: a ray from the main camera along its forward direction, with
		// unlimited range, against the training-target layer only. The hit data is not used after
		// the loop.
		while(true) {
			if(Physics.Raycast(Mng_Controller.instance.CameraMain.transform.position, Mng_Controller.instance.CameraMain.transform.forward, out hit, Mathf.Infinity, layerMaskTrainingTarget)) {
				break;
			}
			yield return new WaitForFixedUpdate();
		}

		// 제한각
		CloseCameraAngle(Mng_TargetTraining.instance.listTargetTraningSpawnInfo[TargetTrainingIndex].aiTargetTraining.transform.position, 2.25f);
		// 손가락은 그만 볼것
		TmpTutoFinger.Die();

		// 발사 버튼을 가리킴
		TutoRing TmpTutoRing = Mng_MessageBox.instance.GetTutoRing(TutoRingPos_Fire.transform.position, 1.5f);

		dialogueSmall.AddDialogue(new DialogueContent(DialogueCharacter.Off, Localization.instance.Get("Tuto_Fire_5"),PosRateTop,true,false));
		dialogueSmall.Show();

		UI_BottomRight.SetActive(true);
		while(true) {
			if(Mng_Controller.instance.OnZoom)
				break;
			yield return new WaitForFixedUpdate();
		}
		
		// The ring is released and a new one is made at the same anchor for the next instruction.
		// The wait below ends when CountOfTargetTrainingFix reaches zero.
		TmpTutoRing.Die();
		TmpTutoRing = Mng_MessageBox.instance.GetTutoRing(TutoRingPos_Fire.transform.position, 1.5f);

		dialogueSmall.AddDialogue(new DialogueContent(DialogueCharacter.Off, Localization.instance.Get("Tuto_Fire_6"),PosRateTop,true,false));
		dialogueSmall.Show();
		
		// 적을 죽이시
		while(true) {
			if(Mng_TargetTraining.instance.CountOfTargetTrainingFix<=0) {
				break;
			}
			yield return new WaitForFixedUpdate();
		}

		// Round cleanup. The ring, dialogue and guide line are removed, and a 0.5 s pause follows
		// before the hide lesson.
		TmpTutoRing.Die();
		dialogueSmall.Hide();
		if(tutorialLine!=null) {
			tutorialLine.Hide();
		}
		yield return new WaitForSeconds(0.5f);

		// The hide lesson reveals the hide button under a smaller ring and waits for
		// player.OnHide.
		TmpTutoRing = Mng_MessageBox.instance.GetTutoRing(TutoRingPos_Hide.transform.position, 1f);
		Mng_Controller.instance.Btn_Hide.gameObject.SetActive(true);
		dialogueSmall.AddDialogue(new DialogueContent(DialogueCharacter.Off, Localization.instance.Get("Tuto_Fire_7"),PosRateTop,true,false));
		dialogueSmall.Show();
		
		// players[0] is the player checked by both hide waits and by the final reload wait.
		Player player = Mng_Players.instance.players[0];
		
		// 잠시만 숨으시
		while(true) {
			if (player.OnHide) {
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		
		TmpTutoRing.Die();
		dialogueSmall.Hide();
		

		
		// Restores the full rotation range so the player can look around freely for the next
		// target.
		OpenCameraAngle();


		dialogueSmall.Clear();
		dialogueSmall.AddDialogue(new DialogueContent(DialogueCharacter.Off, Localization.instance.Get("Tuto_Fire_4"), PosRateTop,true,false));
		dialogueSmall.Show();
		TmpTutoFinger = Mng_MessageBox.instance.GetTutoFinger(Mng_Controller.instance.UI_LeftHandGuide.transform.position, true);
		// Second round. It follows the same pattern with a 1.5 cone and adds the zoom-slider
		// lesson after zooming.
		TargetTrainingIndex = 1;
		Mng_TargetTraining.instance.SpawnTargetForTutorial(TargetTrainingIndex);
		tutorialLine = Mng_MessageBox.instance.GetTutorialLine();
		tutorialLine.Show(Mng_TargetTraining.instance.listTargetTraningSpawnInfo[TargetTrainingIndex].aiTargetTraining, PosRateLine);
		
		// 목표물을 조준시
		while(true) {
			if(Physics.Raycast(Mng_Controller.instance.CameraMain.transform.position, Mng_Controller.instance.CameraMain.transform.forward, out hit, Mathf.Infinity, layerMaskTrainingTarget))
				break;
			yield return new WaitForFixedUpdate();
		}

		// 제한각
		CloseCameraAngle(Mng_TargetTraining.instance.listTargetTraningSpawnInfo[TargetTrainingIndex].aiTargetTraining.transform.position,1.5f);

		TmpTutoFinger.Die();

		// 발사 버튼을 가리킴
		TmpTutoRing = Mng_MessageBox.instance.GetTutoRing(TutoRingPos_Fire.transform.position, 1.5f);
		dialogueSmall.AddDialogue(new DialogueContent(DialogueCharacter.Off, Localization.instance.Get("Tuto_Fire_5"),PosRateTop,true,false));
		dialogueSmall.Show();
		
		UI_BottomRight.SetActive(true);
		while(true) {
			if(Mng_Controller.instance.OnZoom)
				break;
			yield return new WaitForFixedUpdate();
		}
		
		TmpTutoRing.Die();

		// 줌 슬라이더를 가리킴
		GameObject TmpTutoKnob = Manager_AssetBundle.instance.GetGameObjectWithInstantiate("prefab_ui_tutorial", "TutoKnob", CVPlay.GetPositionOfPoolingObjects(), Quaternion.identity);
		if(TmpTutoKnob!=null) {
			UIScrollKnob knob = Mng_Controller.instance.SD_Zoom.GetKnob();
			if(knob!=null) {
				TmpTutoKnob.transform.parent = knob.transform;
				TmpTutoKnob.transform.localPosition = new Vector3(0f,75f,-3f);
			}
		}
		// The finger is likewise parented to the knob, 140 units above it, so it follows the drag.
		TmpTutoFinger = Mng_MessageBox.instance.GetTutoFinger(Mng_Controller.instance.UI_LeftHandGuide.transform.position, false);
		if(TmpTutoFinger!=null) {
			UIScrollKnob knob = Mng_Controller.instance.SD_Zoom.GetKnob();
			if(knob!=null) {
				TmpTutoFinger.transform.parent = knob.transform;
				TmpTutoFinger.transform.localPosition = new Vector3(0f,140f,-5f);
			}
		}
		// The moving arrow runs from 65% down to 35% of screen height at 90% of the width, showing
		// which way to drag.
		Vector3 TmpPosStart = Supporter.GetScreePosByRate(0.9f,0.65f,0f);
		Vector3 TmpPosEnd = Supporter.GetScreePosByRate(0.9f,0.35f,0f);
		TutoArrowMove TmpTutoArrowMove = Mng_MessageBox.instance.GetTutoArrowMove(TmpPosStart, TmpPosEnd, 1f);
		dialogueSmall.AddDialogue(new DialogueContent(DialogueCharacter.Off, Localization.instance.Get("Tuto_Fire_8"),PosRateTop,true,false));
		dialogueSmall.Show();

		// The fire area is hidden and the zoom slider shown, so dragging is the only action left.
		// The loop ends once SD_Zoom.Value reaches 0.8.
		UI_BottomRight.SetActive(false);
		UI_ZoomInOut.SetActive(true);
		while(true) {
			if(Mng_Controller.instance.SD_Zoom.Value>=0.8f)
				break;
			yield return new WaitForFixedUpdate();
		}

		// The knob marker is a plain instantiated GameObject, so it is destroyed directly. The
		// message-box helpers are released through their own Die.
		if(TmpTutoKnob!=null) {
			Destroy(TmpTutoKnob);
		}
		if(TmpTutoFinger!=null) {
			TmpTutoFinger.Die();
		}
		TmpTutoArrowMove.Die();
		dialogueSmall.Hide();

		// After the zoom lesson the fire button comes back, and the round continues with the usual
		// kill and hide steps.
		UI_BottomRight.SetActive(true);
		TmpTutoRing = Mng_MessageBox.instance.GetTutoRing(TutoRingPos_Fire.transform.position, 1.5f);
		dialogueSmall.AddDialogue(new DialogueContent(DialogueCharacter.Off, Localization.instance.Get("Tuto_Fire_6"),PosRateTop,true,false));
		dialogueSmall.Show();
		
		// 적을 죽이시
		while(true) {
			if(Mng_TargetTraining.instance.CountOfTargetTrainingFix<=0) {
				break;
			}
			yield return new WaitForFixedUpdate();
		}

		TmpTutoRing.Die();
		dialogueSmall.Hide();
		if(tutorialLine!=null) {
			tutorialLine.Hide();
		}
		yield return new WaitForSeconds(0.5f);

		// Second hide lesson, identical to the first.
		TmpTutoRing = Mng_MessageBox.instance.GetTutoRing(TutoRingPos_Hide.transform.position, 1f);
		Mng_Controller.instance.Btn_Hide.gameObject.SetActive(true);
		dialogueSmall.AddDialogue(new DialogueContent(DialogueCharacter.Off, Localization.instance.Get("Tuto_Fire_7"), PosRateTop, true, false));
		dialogueSmall.Show();
		
		// 잠시만 숨으시
		while(true) {
			if (player.OnHide) {
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		
		TmpTutoRing.Die();
		dialogueSmall.Hide();
		

		OpenCameraAngle();
		
		
		
		// 지금부터
		dialogueSmall.Clear();
		dialogueSmall.AddDialogue(new DialogueContent(DialogueCharacter.Off, Localization.instance.Get("Tuto_Fire_4"),PosRateTop,true,false));
		dialogueSmall.Show();
		TmpTutoFinger = Mng_MessageBox.instance.GetTutoFinger(Mng_Controller.instance.UI_LeftHandGuide.transform.position, true);
		// Third round with the tightest cone, 1.1. After this kill no hide lesson follows; the
		// camera is unlocked at once.
		TargetTrainingIndex = 2;
		Mng_TargetTraining.instance.SpawnTargetForTutorial(TargetTrainingIndex);
		tutorialLine = Mng_MessageBox.instance.GetTutorialLine();
		tutorialLine.Show(Mng_TargetTraining.instance.listTargetTraningSpawnInfo[TargetTrainingIndex].aiTargetTraining, PosRateLine);
		
		// 목표물을 조준시
		while(true) {
			if(Physics.Raycast(Mng_Controller.instance.CameraMain.transform.position, Mng_Controller.instance.CameraMain.transform.forward, out hit, Mathf.Infinity, layerMaskTrainingTarget)) {
				break;
			}
			yield return new WaitForFixedUpdate();
		}

		// 제한각
		CloseCameraAngle(Mng_TargetTraining.instance.listTargetTraningSpawnInfo[TargetTrainingIndex].aiTargetTraining.transform.position, 1.1f);
		
		TmpTutoFinger.Die();

		// 발사 버튼을 가리킴
		TmpTutoRing = Mng_MessageBox.instance.GetTutoRing(TutoRingPos_Fire.transform.position, 1.5f);
		dialogueSmall.AddDialogue(new DialogueContent(DialogueCharacter.Off, Localization.instance.Get("Tuto_Fire_5"),PosRateTop,true,false));
		dialogueSmall.Show();
		
		UI_BottomRight.SetActive(true);
		while(true) {
			if(Mng_Controller.instance.OnZoom)
				break;
			yield return new WaitForFixedUpdate();
		}
		
		TmpTutoRing.Die();
		TmpTutoRing = Mng_MessageBox.instance.GetTutoRing(TutoRingPos_Fire.transform.position, 1.5f);
		dialogueSmall.AddDialogue(new DialogueContent(DialogueCharacter.Off, Localization.instance.Get("Tuto_Fire_6"),PosRateTop,true,false));
		dialogueSmall.Show();
		
		// 적을 죽이시
		while(true) {
			if(Mng_TargetTraining.instance.CountOfTargetTrainingFix<=0) {
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		
		if(tutorialLine!=null) {
			tutorialLine.Hide();
		}

		// 발사 버튼 그만 볼것
		TmpTutoRing.Die();
		dialogueSmall.Hide();
		
		// 제한각 끔
		OpenCameraAngle();


		// The Welcome achievement is raised by one when the manager exists.
		if(Manager_Achievement.instance!=null) {
			Manager_Achievement.instance.AddValue(AchievementType.Welcome, 1, true, true);
		}

		// Waits until the notification manager exists and its general notification panel is
		// inactive. The reload notice therefore appears only after any pending notification is
		// gone. The loop keeps polling while the manager is missing.
		while(true) {
			if(Manager_GameNotification.instance!=null && !Manager_GameNotification.instance.UI_NotiGeneral.activeInHierarchy)
				break;

			yield return new WaitForFixedUpdate();
		}

		if(Manager_UIInPlay.instance!=null){
			Manager_UIInPlay.instance.ShowNotice(Localization.instance.Get("NowReloading"));
		}
		// The reload is started by the script rather than the player. The loop then waits until
		// the player is hidden, not changing cover and not reloading.
		Mng_Controller.instance.Click_BtnReload();

		while(true) {
			if(player.OnHide && !player.Hiding && !player.Reloading) {
				break;
			}

			yield return new WaitForFixedUpdate();
		}
		
		yield return new WaitForSeconds(0.5f);
		
		// 잘하는구나
		dialogueLarge.OnBlockHide = true;
		dialogueLarge.Clear();
		dialogueLarge.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get("Tuto_Fire_9"), new Vector2(0.5f,0.5f), true, false));
		dialogueLarge.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get("Tuto_Fire_10"), new Vector2(0.5f,0.5f), true, false));
		dialogueLarge.Show();
		while(true) {
			if (dialogueLarge.listDialogueContent.Count<=0 && !dialogueLarge.OnReadText) {
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		
		yield return new WaitForSeconds(1f);

		// 훈련장 튜토리얼 클리어
		ClearAttackInTraining();

		Mng_MessageBox.instance.DontBeBackButtonMessageBoxQuit();
		
		Die(true);
	}

	/// <summary>
	/// Marks AttackInTraining as cleared and saves game data, then sets the main scene type to
	/// Lobby and returns to the main menu.
	/// </summary>
	void ClearAttackInTraining() {
		GameData.tutorial.ClearTutorial(TutorialType.AttackInTraining);
		GameData.SaveGameData();

		Mng_Scenes.instance.mainsceneType = MainSceneType.Lobby;
		GameManager.instance.GoToMainMenu();
	}


	/// <summary>
	/// Copies the current map section's four rotation limits into the *_Origin fields.
	/// </summary>
	public void SaveCameraOriginAngle() {
		LimitRotRight_Origin = Mng_Map.instance.mapSection.LimitRotRight;
		LimitRotLeft_Origin = Mng_Map.instance.mapSection.LimitRotLeft;
		LimitRotUp_Origin = Mng_Map.instance.mapSection.LimitRotUp;
		LimitRotDown_Origin = Mng_Map.instance.mapSection.LimitRotDown;
	}
	/// <summary>
	/// The target point is raised one unit, and the direction from the camera parent to it becomes
	/// Euler angles through LookRotation. OriginCameraRot is subtracted to give an offset. Yaw
	/// limits are that yaw plus or minus RectSize; pitch limits use 1.2 times RectSize. Example: an
	/// offset yaw of 30 and pitch of 5 with RectSize 2.25 give Right 32.25, Left 27.75, Up 7.7 and
	/// Down 2.3.
	/// </summary>
	public void CloseCameraAngle(Vector3 TargetPos, float RectSize) {
		TargetPos.y+=1f;
		// 카메라가 보는 방향의 오일러각
		Vector3 TargetDir = (TargetPos - Mng_Controller.instance.Tf_CameraMainParent.position).normalized;
		Vector3 ResultRot = Quaternion.LookRotation(TargetDir).eulerAngles;
		Vector3 TmpAngle = ResultRot - Mng_Controller.instance.OriginCameraRot;
		Mng_Map.instance.mapSection.LimitRotRight = TmpAngle.y + RectSize;
		Mng_Map.instance.mapSection.LimitRotLeft = TmpAngle.y - RectSize;
		Mng_Map.instance.mapSection.LimitRotUp = TmpAngle.x + RectSize*1.2f;
		Mng_Map.instance.mapSection.LimitRotDown = TmpAngle.x - RectSize*1.2f;
		
		if(TmpAngle.y<0f){
			TmpAngle.y+=360f;
		}else if(TmpAngle.y>360f){
			TmpAngle.y-=360f;
		}
		if(TmpAngle.x<0f){
			TmpAngle.x+=360f;
		}else if(TmpAngle.x>360f){
			TmpAngle.x-=360f;
		}
	}
	/// <summary>
	/// Writes the saved limits back. The values are only as correct as the last
	/// SaveCameraOriginAngle call.
	/// </summary>
	public void OpenCameraAngle() {
		Mng_Map.instance.mapSection.LimitRotRight = LimitRotRight_Origin;
		Mng_Map.instance.mapSection.LimitRotLeft = LimitRotLeft_Origin;
		Mng_Map.instance.mapSection.LimitRotUp = LimitRotUp_Origin;
		Mng_Map.instance.mapSection.LimitRotDown = LimitRotDown_Origin;
	}

	/// <summary>
	/// Mission attack hint. It records type Off and does not turn on CameraUIDefault. Its coroutine
	/// draws one guide line and ends without calling Die, so this object remains.
	/// </summary>
	public void StartTutorialAttackInMission() {
		if(Mng_MessageBox.instance==null) {
			return;
		}

		// 튜토리얼로 시작
		GameManager.instance.OnTutorial = true;
		GameManager.instance.tutorialType = TutorialType.Off;
		GameManager.instance.OnClearTutorial = false;
		
		// TutorialInCoroutine시작
		StartCoroutine(TutorialAttackInMissionInCoroutine());
	}

	IEnumerator TutorialAttackInMissionInCoroutine() {
		while(true) {
			// Once the spawner reports enemies, the first AIEnemyParent found gets a guide line.
			// The loop breaks even when none is found, so the hint is attempted only once.
			if(Mng_Spawner.instance.CountOfEnemies>0) {
				
				AIEnemyParent aiEnemy = FindObjectOfType(typeof(AIEnemyParent)) as AIEnemyParent;
				if(aiEnemy!=null) {
					Vector3 PosRateLine = new Vector3(0.1f,0.7f);
					Tutorial_Line tutorialLine = Mng_MessageBox.instance.GetTutorialLine();
					// The line's end point is raised 1.575 units above the enemy's origin.
					tutorialLine.AddAddPos(new Vector3(0f,1.575f,0f));
					tutorialLine.Show(aiEnemy.gameObject, PosRateLine);
				}
				break;
			}
			yield return new WaitForFixedUpdate();
		}
	}



	// 튜토리얼 감도 조절
	public void StartTutorialSensitivity() {
		// Sensitivity tutorial: it records type Sensitivity, shows CameraUIDefault and starts a
		// coroutine that points the player at the pause button.
		if(Mng_MessageBox.instance==null) {
			return;
		}

		// 튜토리얼로 시작
		GameManager.instance.OnTutorial = true;
		GameManager.instance.tutorialType = TutorialType.Sensitivity;
		GameManager.instance.OnClearTutorial = false;

		GameManager.instance.CameraUIDefault.SetActive(true);
		
		StartCoroutine(TutorialSensitivityInCoroutine());
	}

	IEnumerator TutorialSensitivityInCoroutine() {
		while(true) {
			if(GameManager.gameState==GameState.Play) {
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		
		// The joystick is frozen while the player is directed to the pause button.
		Mng_Controller.instance.OnStopJoystick = true;
		DialogueInPlay dialogueSmall = Mng_MessageBox.instance.GetDialogue(false);
		// This second Play check passes on its first pass because the previous loop has just seen
		// Play. It builds the dialogue and the pause arrow once.
		while(true) {
			if(GameManager.gameState==GameState.Play) {
				dialogueSmall.Clear();
				Vector3 TmpPosRate = new Vector2(0.5f,0.75f);
				dialogueSmall.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get("Tuto_Sensitivity0"), TmpPosRate, true, true));
				dialogueSmall.Show();
				
				// 화살표 가리킴
				TutoArrowForTouch TAFT = Mng_MessageBox.instance.GetTutoArrowForTouch();
				if(TAFT!=null){
					UIButton TmpBtn = GameManager.instance.Btn_Pause;
					// The arrow is anchored at TutoArrowPos_Pause at 225 degrees and tied to the
					// pause button. CopyBtnLayer draws it on that button's layer.
					ArrowData AD = new ArrowData(TutoArrowPos_Pause.transform.position, 225f, TmpBtn, null);
					TAFT.AddArrowData(AD);
					TAFT.Show();
					TAFT.CopyBtnLayer(TmpBtn.gameObject);
				}
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		
		// The coroutine then simply waits for GameManager.OnTutorial to become false, and
		// afterwards removes this object.
		while(true) {
			if(!GameManager.instance.OnTutorial) {
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		
		Die(true);
	}



	/// <summary>
	/// The hide tutorial runs two coroutines side by side. One keeps soldiers out of hide areas,
	/// and the other gives the lesson. The lesson coroutine starts a third one that weakens enemy
	/// fire.
	/// </summary>
	public void StartTutorialHideInMission() {
		if(Mng_MessageBox.instance==null) {
			return;
		}

		// 튜토리얼로 시작
		GameManager.instance.OnTutorial = true;
		GameManager.instance.tutorialType = TutorialType.Hide;
		GameManager.instance.OnClearTutorial = false;
		
		GameManager.instance.CameraUIDefault.SetActive(true);
		
		StartCoroutine(StartTutorialHideInMissionForceDontHideInCoroutine());
		StartCoroutine(StartTutorialHideInMissionInCoroutine());
	}

	/// <summary>
	/// Polls until at least one AISoldier exists and keeps that array. Until the game state becomes
	/// End, it sets DontHideInHideArea on every active soldier in it each fixed update. Soldiers
	/// spawned after the snapshot are not affected.
	/// </summary>
	IEnumerator StartTutorialHideInMissionForceDontHideInCoroutine() {
		AISoldier[] enemies = null;
		while(true) {
			enemies = FindObjectsOfType(typeof(AISoldier)) as AISoldier[];
			if(enemies!=null && enemies.Length>0) {
				break;
			}
			yield return new WaitForFixedUpdate();
		}

		while(true) {
			if(GameManager.gameState==GameState.End)
				break;
			for(int i=0;i<enemies.Length;i++) {
				if(enemies[i]!=null && enemies[i].gameObject.activeInHierarchy){
					enemies[i].DontHideInHideArea = true;
				}
			}
			yield return new WaitForFixedUpdate();
		}
	}
	
	/// <summary>
	/// Watches the crosshair for a live, not-yet-taught soldier while the player is exposed and not
	/// firing. For each such soldier it freezes the HUD and shows a dialogue. It steers the soldier
	/// into an attack whose alert is pointed out, then freezes time when the shot lands and points
	/// at the hide button. It ends after two soldiers or when no enemies remain.
	/// </summary>
	IEnumerator StartTutorialHideInMissionInCoroutine() {
		StartCoroutine(SetEnemiesForHideTutorialInCoroutine());
		
		// Two dialogue positions, top-right and bottom-left. The choice between them depends on
		// the enemy's weapon height below.
		Vector3 PosRateTop = new Vector2(0.725f, 0.85f);
		Vector3 PosRateBottom = new Vector2(0.275f, 0.15f);
		DialogueInPlay dialogueSmall = Mng_MessageBox.instance.GetDialogue(false);
		Player player = Mng_Players.instance.players[0];
		
		// AIIndex values of soldiers already used for a lesson. It prevents repeating a soldier
		// and sets both the message number and the limit of two lessons.
		List<int> listAIIndex = new List<int>();
		while(true) {
			RaycastHit hit;
			// All of these conditions must hold on the same fixed update. The raycast against the
			// enemy layer runs last, so it is skipped whenever an earlier test fails.
			if(GameManager.gameState==GameState.Play && GameManager.OnFight 
				&& !player.OnHide && !player.Hiding && !player.Firing
				&& Physics.Raycast(Mng_Controller.instance.CameraMain.transform.position, Mng_Controller.instance.CameraMain.transform.forward, out hit, Mathf.Infinity, layerMaskEnemies)) {
				AISoldier enemy = null;
				// A hit on a body-part collider is resolved to its owner through aiBase. A hit on
				// the soldier's own collider is read directly.
				EnemyPartCollider EPC = hit.collider.GetComponent<EnemyPartCollider>();
				if(EPC!=null) {
					enemy = (AISoldier)EPC.aiBase;
				}else{
					enemy = hit.collider.GetComponent<AISoldier>();
				}

				if(enemy!=null && !enemy.Dead && enemy.gameObject.activeInHierarchy) {
					bool NewEnemy = true;
					if(listAIIndex!=null){
						for(int i=0;i<listAIIndex.Count;i++) {
							if(enemy.AIIndex==listAIIndex[i]) {
								NewEnemy = false;
								break;
							}
						}
					}
					if(NewEnemy) {
						listAIIndex.Add(enemy.AIIndex);
						
						// Everything except the dialogue is hidden or frozen. The controller is
						// disabled so input cannot interrupt the staged attack.
						UI_ZoomInOut.SetActive(false);
						UI_TopLeft.SetActive(false);
						UI_TopRight.SetActive(false);
						Mng_Controller.instance.OnStopJoystick = true;
						Mng_Controller.instance.OnStopBreath = true;
						Mng_Controller.instance.SetActive(false);
						Mng_Controller.instance.Btn_Fire.gameObject.SetActive(false);
						Mng_Controller.instance.Btn_Reload.SetActive(false);
						Mng_Controller.instance.UI_LeftHandGuide.SetActive(false);
						Mng_Controller.instance.Btn_Hide.gameObject.SetActive(false);
						if(!Mng_Controller.instance.OnBlockConsumableItems.get())
							Mng_Controller.instance.UI_ConsumableItems.SetActive(false);
						
						dialogueSmall.Clear();
						
						Vector3 TmpPosRate;
						// The dialogue goes to the bottom position when the enemy's fire point is
						// above world height 0, and to the top otherwise.
						if(enemy.weaponFBX[0].Tf_FirePos.transform.position.y>0f){
							TmpPosRate = PosRateBottom;
						}else{
							TmpPosRate = PosRateTop;
						}
						// The key is "Tuto_Hide" plus the zero-based lesson number, so the first
						// soldier shows Tuto_Hide0 and the second Tuto_Hide1.
						string strKey = Mng_Text.CombineString(new string[]{"Tuto_Hide", (listAIIndex.Count-1).ToString()});
						dialogueSmall.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get(strKey), TmpPosRate, false, true));
						dialogueSmall.Show();
						
						Tutorial_Line tutorialLine = null;
						while(true) {
							// Waits for this soldier to reach AttackReady. If it is caught
							// mid-attack instead, it is forced back to AttackReady with a full
							// burst and magazine and ReadyToAttack is called, so a later pass
							// takes the AttackReady branch.
							if(enemy.aiState==AIState.AttackReady) {
								// 공격 연장함
								enemy.AttackReadyDeltaTime = enemy.AttackReadyTime + 0.1f;
								enemy.NextAttackTime = Mng_Timer.PlayTime;
								enemy.ContinuousFireCount = enemy.MaxContinuousFireCount;
								enemy.ReserveCriticalAttack = true;
								enemy.OnShowAlertAttackPlayer = true;
								
								// Alert_EnemyAttackPers 잡을 때 까지
								while(true) {
									// Searches the scene each fixed update for the attack alert.
									// The guide line to the enemy's weapon fire point, with the
									// alert caption, is created only once.
									Alert_EnemyAttackPers alert = FindObjectOfType(typeof(Alert_EnemyAttackPers)) as Alert_EnemyAttackPers;
									if(alert!=null) {
										if(tutorialLine==null) {
											Vector3 PosRateLine = new Vector3(0.1f,0.7f);
											tutorialLine = Mng_MessageBox.instance.GetTutorialLine();
											tutorialLine.Show(enemy.weaponFBX[0].Tf_FirePos.gameObject, PosRateLine, Localization.instance.Get("Tuto_Alert"));
										}

										// 발사 후 맞기일때까지
										while(true) {
											// Once the alert's State equals 2, time is stopped
											// with timeScale 0. Damage overlays, scopes and blood
											// splatters are hidden, and an arrow tied to the hide
											// button becomes the only prompt.
											if(alert.State==2) {
												// 시간을 멈춤
												Time.timeScale = 0f;
												UI_DamagedBlood.SetActive(false);
												UI_Scopes.SetActive(false);
												UI_BloodSplatter[] bloods = FindObjectsOfType(typeof(UI_BloodSplatter)) as UI_BloodSplatter[];
												if(bloods!=null) {
													for(int i=0;i<bloods.Length;i++) {
														bloods[i].gameObject.SetActive(false);
													}
												}
												
												// 다음 버튼을 가리킴
												Mng_Controller.instance.Btn_Hide.gameObject.SetActive(true);
												TutoArrowForTouch TAFT = Mng_MessageBox.instance.GetTutoArrowForTouch();
												if(TAFT!=null) {
													ArrowData AD = new ArrowData(TutoRingPos_Hide.transform.position, 0f, Mng_Controller.instance.Btn_Hide, null);
													TAFT.AddArrowData(AD);
													TAFT.Show();
													TAFT.CopyBtnLayer(Mng_Controller.instance.Btn_Hide.gameObject);
												}
												
												// The controller is enabled again so the hide button
												// can be pressed while time is stopped, and damage
												// shake is cancelled.
												Mng_Controller.instance.SetActive(true);
												Mng_Controller.instance.shakeCamera.StopShakeByDamage();
												
												// 아직 멈쳐 있다면 다시 시작 시도
												while(true) {
													if(Time.timeScale>0f) {
														UI_ZoomInOut.SetActive(true);
														UI_TopLeft.SetActive(true);
														UI_TopRight.SetActive(true);
														UI_DamagedBlood.SetActive(true);
														UI_Scopes.SetActive(true);
														if(bloods!=null) {
															for(int i=0;i<bloods.Length;i++) {
																bloods[i].gameObject.SetActive(true);
															}
														}
														
														Mng_Controller.instance.OnStopJoystick = false;
														Mng_Controller.instance.OnStopBreath = false;
														
														Mng_Controller.instance.Btn_Fire.gameObject.SetActive(true);
														Mng_Controller.instance.Btn_Reload.SetActive(true);
														Mng_Controller.instance.UI_LeftHandGuide.SetActive(true);
														if(!Mng_Controller.instance.OnBlockConsumableItems.get())
															Mng_Controller.instance.UI_ConsumableItems.SetActive(true);
														
														dialogueSmall.Hide();
														tutorialLine.Hide();
														
														GameManager.instance.OnClearTutorial = true;
														
														break;
													}
													yield return new WaitForFixedUpdate();
												}
												break;
											}
											
											yield return new WaitForFixedUpdate();
										}

										break;
									}
									yield return new WaitForFixedUpdate();
								}
								break;
							}else if(enemy.aiState==AIState.Attack) {
								// 중간에 잡을 경우
								enemy.aiState = AIState.AttackReady;
								enemy.ContinuousFireCount = enemy.MaxContinuousFireCount;
								enemy.MagazineCount = enemy.MaxMagazineCount;
								enemy.ReadyToAttack();
							}
							yield return new WaitForFixedUpdate();
						}
					}
				}
			}
			// After each pass the coroutine yields, then stops when the spawner has no enemy count
			// and an empty enemy list, or once two soldiers have been used.
			yield return new WaitForFixedUpdate();
			
			if(Mng_Spawner.instance.CountOfEnemies<=0 && Mng_Spawner.instance.listEnemies.Count<=0) {
				break;
			}
			
			if(listAIIndex.Count>=2) {
				break;
			}
		}
		
		Die(true);
	}
	
	/// <summary>
	/// Waits until the spawner counts enemies while its listEnemies is empty, then takes one
	/// snapshot of AISoldier objects. It zeroes their accuracy and movement rates and turns off
	/// criticals and alerts.
	/// </summary>
	IEnumerator SetEnemiesForHideTutorialInCoroutine() {
	
		AISoldier[] aiEnemies = null;
		while(true) {
			if(Mng_Spawner.instance.CountOfEnemies>0 && Mng_Spawner.instance.listEnemies.Count<=0) {
				aiEnemies = FindObjectsOfType(typeof(AISoldier)) as AISoldier[];
				if(aiEnemies!=null) {
					for(int i=0;i<aiEnemies.Length;i++) {
						if(aiEnemies[i]!=null && aiEnemies[i].gameObject.activeInHierarchy){
							aiEnemies[i].HitRate = 0f;
							aiEnemies[i].RateOfMoveAfterContinuousFire = 0f;
							aiEnemies[i].RateOfMoveAfterReload = 0f;
							aiEnemies[i].ReserveCriticalAttack = false;
							aiEnemies[i].OnShowAlertAttackPlayer = false;
						}
					}
				}
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		
		// Refills every snapshot soldier's magazine each fixed update. Since the loop has no exit,
		// it runs until the coroutine stops with this object's destruction.
		if(aiEnemies!=null) {
			while(true) {
				for(int i=0;i<aiEnemies.Length;i++) {
					if(aiEnemies[i]!=null && aiEnemies[i].gameObject.activeInHierarchy){
						aiEnemies[i].MagazineCount = aiEnemies[i].MaxMagazineCount;
					}
				}
				yield return new WaitForFixedUpdate();
			}
		}
		
		Die(true);
	}

	// 내 팀원
	public void StartTutorialMyTeamInMission() {
		// Team tutorial: it records type MyTeam and starts a coroutine that announces the team
		// once teammates exist.
		if(Mng_MessageBox.instance==null) {
			return;
		}

		// 튜토리얼로 시작
		GameManager.instance.OnTutorial = true;
		GameManager.instance.tutorialType = TutorialType.MyTeam;
		GameManager.instance.OnClearTutorial = false;
		
		StartCoroutine(StartTutorialMyTeamInMissionInCoroutine());
	}
	
	IEnumerator StartTutorialMyTeamInMissionInCoroutine() {
	
		// Waits first for the spawner's team count, then checks for actual AITeamSoldier objects
		// once per second. After a further 2 s it turns on the tutorial camera UI.
		while(true) {
			if(Mng_Spawner.instance.CountOfMyTeam>0)
				break;
			yield return new WaitForFixedUpdate();
		}
		
		while(true) {
			AITeamSoldier[] myteams = FindObjectsOfType(typeof(AITeamSoldier)) as AITeamSoldier[];
			if(myteams!=null && myteams.Length>0)
				break;
			yield return new WaitForSeconds(1f);
		}
		yield return new WaitForSeconds(2f);
		GameManager.instance.CameraUIDefault.SetActive(true);

		DialogueInPlay dialogueSmall = Mng_MessageBox.instance.GetDialogue(false);
		dialogueSmall.Clear();
		
		Vector3 PosRateTop = new Vector2(0.5f,0.85f);
		dialogueSmall.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get("Tuto_MyTeam_0"), PosRateTop, true, false));
		dialogueSmall.Show();
		// The dialogue's particle effect is switched off after Show. The message stays for 5 s
		// before the tutorial clears itself.
		dialogueSmall.PS_Bling.gameObject.SetActive(false);
		
		yield return new WaitForSeconds(5f);
		dialogueSmall.Hide();
		
		GameManager.instance.OnClearTutorial = true;
		Die(true);
	}


	// 아이템 1
	public void StartTutorialItem1() {
		if(Mng_MessageBox.instance==null) {
			return;
		}

		// 튜토리얼로 시작
		GameManager.instance.OnTutorial = true;
		GameManager.instance.tutorialType = TutorialType.Item1;
		GameManager.instance.OnClearTutorial = false;
		
		GameManager.instance.CameraUIDefault.SetActive(true);
		
		StartCoroutine(StartTutorialItem1InCoroutine());
	}
	
	/// <summary>
	/// Item-1 tutorial. It drops health to 30%, gives a tutorial item when the player has none,
	/// points at item button 1 and waits until the relevant count falls.
	/// </summary>
	IEnumerator StartTutorialItem1InCoroutine() {
		
		Mng_Controller.instance.OnStopJoystick = true;
		while(true) {
			if(GameManager.gameState==GameState.Play) {
				
				float Rate = 0.3f;

				// 체력 30% 로 설정
				Mng_Players.instance.players[0].CurrentHealth = Mng_Players.instance.players[0].PA.MaxHealth * Rate;
				Mng_Players.instance.RenewPrgHealth(0, Rate);
				Mng_Effect.instance.ShowAlertLowHealth();

				break;
			}
			yield return new WaitForFixedUpdate();
		}
		
		// 아이템 1 사용할 수 없을 경우 1 부여
		bool UseTutoItem = false;
		int LastCount = 0;
		// If the saved Item1 stock is below 1, a tutorial count of 1 is granted and watched
		// instead. Otherwise the tutorial count is zeroed and the real stock is watched. Example:
		// a stock of 3 makes LastCount 3, and the loop ends when the stock drops below 3.
		if(GameData.user.Item1.get()<1) {
			Mng_Controller.instance.TutoItemCount[1].set(1);
			LastCount = 1;
			UseTutoItem = true;
		}else{
			Mng_Controller.instance.TutoItemCount[1].set(0);
			LastCount = GameData.user.Item1.get();
			UseTutoItem = false;
		}
		Mng_Controller.instance.RenewItemCount();
		
		
		// 아이템 1에 화살표 표시
		TutoArrowForTouch TAFT = Mng_MessageBox.instance.GetTutoArrowForTouch();
		if(TAFT!=null){
			ArrowData AD = new ArrowData(Mng_Controller.instance.Btn_Items[1].transform.position, 0f, Mng_Controller.instance.Btn_Items[1], null);
			TAFT.AddArrowData(AD);
			TAFT.Show();
			TAFT.CopyBtnLayer(Mng_Controller.instance.Btn_Items[1].gameObject);
		}
		
		// Waits for Play again after the arrow is placed, before showing the dialogue.
		while(true) {
			if(GameManager.gameState==GameState.Play) {
				break;
			}
			yield return new WaitForFixedUpdate();
		}

		// 대화 창
		DialogueInPlay dialogueSmall = Mng_MessageBox.instance.GetDialogue(false);
		dialogueSmall.Clear();
		Vector3 PosRateTop = new Vector2(0.625f, 0.65f);
		dialogueSmall.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get("Tuto_Item1"), PosRateTop, true, true));
		dialogueSmall.Show();
		
		// 아이템 1 사용까지
		while(true) {
			if(UseTutoItem) {
				if(Mng_Controller.instance.TutoItemCount[1].get()<LastCount) {
					break;
				}
			}else{
				if(GameData.user.Item1.get()<LastCount) {
				  break;
			  }
			}
			yield return new WaitForFixedUpdate();
		}


		// 아이템 버튼에 표시 없애기
		if(TAFT!=null)
			TAFT.Die(true);
		
		// 대화 없애기
		dialogueSmall.Hide();
		


		// 이제 다음으로 넘어갑니다
		GameManager.instance.OnClearTutorial = true;
		Mng_Controller.instance.OnStopJoystick = false;
		
		Die(true);
	}


	// 아이템 2
	public void StartTutorialItem2() {
		if(Mng_MessageBox.instance==null) {
			return;
		}

		// 튜토리얼로 시작
		GameManager.instance.OnTutorial = true;
		GameManager.instance.tutorialType = TutorialType.Item2;
		GameManager.instance.OnClearTutorial = false;
		
		StartCoroutine(StartTutorialItem2InCoroutine());
	}

	IEnumerator StartTutorialItem2InCoroutine() {
		// Item-2 tutorial. Consumables are hidden until the moment comes. It then waits for
		// enemies and for the remaining bomber count to fall to 2 or fewer.
		Mng_Controller.instance.UI_ConsumableItems.SetActive(false);
		while(true) {
			if(Mng_Spawner.instance.CountOfEnemies>0)
				break;
			yield return new WaitForFixedUpdate();
		}
		
		while(true) {
			if(Mng_Spawner.instance.RemainCountOfBomber <=2)
				break;
			yield return new WaitForFixedUpdate();
		}
		
		AIBomber aiBomber = null;
		while(true) {
			bool Find = false;
			// The tracked bomber is searched for again whenever it is missing, dead or inactive,
			// so the check below always uses a live one when any exists.
			if(aiBomber==null) {
				Find = true;
			}else if(aiBomber.Dead || !aiBomber.gameObject.activeInHierarchy) {
				Find = true;
			}

			if(Find) {
          aiBomber = null;
				aiBomber = FindObjectOfType(typeof(AIBomber)) as AIBomber;
			}
			
			if(aiBomber!=null) {
				if(Mng_Controller.instance.OnZoom) {
					// A point 1.05 above the bomber is projected to viewport space. Time freezes
					// once the player is zoomed in and that point lies inside x 0.3 to 0.7 and y
					// 0.2 to 0.8.
					Vector3 ViewPort = Mng_Controller.instance.CameraMain.WorldToViewportPoint(aiBomber.transform.position + new Vector3(0f,1.05f,0f));
					if(ViewPort.x>=0.3f && ViewPort.x<=0.7f && ViewPort.y>=0.2f && ViewPort.y<=0.8f) {
						Time.timeScale = 0f;
						break;
					}
				}
			}
			yield return new WaitForFixedUpdate();
		}
		
		GameManager.instance.CameraUIDefault.SetActive(true);
		Mng_Controller.instance.UI_ConsumableItems.SetActive(true);
		Mng_Controller.instance.OnStopJoystick = true;

		// One tutorial count of item 2 is granted and the item buttons are refreshed, so the
		// player can use the item while time is stopped.
		Mng_Controller.instance.TutoItemCount[2].set(1);
		Mng_Controller.instance.RenewItemCount();
		
		// 아이템 2에 화살표 표시
		TutoArrowForTouch TAFT = Mng_MessageBox.instance.GetTutoArrowForTouch();
		if(TAFT!=null){
			ArrowData AD = new ArrowData(Mng_Controller.instance.Btn_Items[2].transform.position, 0f, Mng_Controller.instance.Btn_Items[2], null);
			TAFT.AddArrowData(AD);
			TAFT.Show();
			TAFT.CopyBtnLayer(Mng_Controller.instance.Btn_Items[2].gameObject);
		}

		// 대화 창
		DialogueInPlay dialogueSmall = Mng_MessageBox.instance.GetDialogue(false);
		dialogueSmall.Clear();
		Vector3 PosRateTop = new Vector2(0.625f, 0.65f);
		dialogueSmall.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get("Tuto_Item2"), PosRateTop, true, true));
		dialogueSmall.Show();
		dialogueSmall.PS_Bling.gameObject.SetActive(false);
		
		// 아이템 2 사용까지
		while(true) {
			// This is the only exit: the wait ends when timeScale rises above 0 again. This
			// coroutine does not set it back itself.
			if(Time.timeScale>0f) break;
			yield return new WaitForFixedUpdate();
		}
		
		// 대화 없애기
		dialogueSmall.Hide();
		
		// 이제 다음으로 넘어갑니다
		GameManager.instance.OnClearTutorial = true;
		Mng_Controller.instance.OnStopJoystick = false;
		Die(true);
	}



	// 아이템 0
	public void StartTutorialItem0() {
		if(Mng_MessageBox.instance==null) {
			return;
		}

		// 튜토리얼로 시작
		GameManager.instance.OnTutorial = true;
		GameManager.instance.tutorialType = TutorialType.Item0;
		GameManager.instance.OnClearTutorial = false;
		
		GameManager.instance.CameraUIDefault.SetActive(true);
		
		StartCoroutine(StartTutorialItem0InCoroutine());
	}
	
	/// <summary>
	/// Item-0 tutorial. It hides the HUD, waits for enemies and neutralises their fire. It points a
	/// line at the centre of the group and freezes time when the crosshair reaches that centre. It
	/// then walks the player from item button 0 to the fire button.
	/// </summary>
	IEnumerator StartTutorialItem0InCoroutine() {
		
		// 버튼들은 보이지 않도록
		UI_TopLeft.SetActive(false);
		UI_TopRight.SetActive(false);
		UI_BottomRight.SetActive(false);
		Mng_Controller.instance.Btn_Hide.gameObject.SetActive(false);
		Mng_Controller.instance.Btn_Reload.SetActive(false);
		Mng_Controller.instance.UI_ConsumableItems.SetActive(false);
		UI_ZoomInOut.SetActive(false);
		
		while(true) {
			if(Mng_Spawner.instance.CountOfEnemies>0)
				break;
			yield return new WaitForFixedUpdate();
		}
		
		AISoldier[] aiEnemies = FindObjectsOfType(typeof(AISoldier)) as AISoldier[];
		if(aiEnemies!=null) {
			
			Vector3 TmpPos = Vector3.zero;
			for(int i=0;i<aiEnemies.Length;i++) {
				if(aiEnemies[i]!=null && aiEnemies[i].gameObject.activeInHierarchy){
					aiEnemies[i].HitRate = 0f;
					aiEnemies[i].RateOfMoveAfterContinuousFire = 0f;
					aiEnemies[i].RateOfMoveAfterReload = 0f;
					aiEnemies[i].ReserveCriticalAttack = false;
					aiEnemies[i].OnShowAlertAttackPlayer = false;
					
					// Positions of the active soldiers are summed for the group centre.
					TmpPos += aiEnemies[i].transform.position;
				}
			}
			// The sum is scaled by one over the array length. Example: two soldiers at x 10 and x
			// 20 give x 15. The height is then set to 100 so the downward ray starts above the
			// terrain.
			TmpPos *= 1f / aiEnemies.Length;
			TmpPos.y = 100f;
			
			// 중간에 촤표를 만드는데 레이케스트를 쏴서 지형과의 높이를 구해야 됨
			RaycastHit hit;
      			// Only a hit on a collider tagged Ground moves the point onto the terrain.
      			// Otherwise the centre stays at height 100.
      			if(Physics.Raycast(TmpPos, Vector3.down, out hit, Mathf.Infinity) && hit.collider.CompareTag("Ground")){
				TmpPos = hit.point;
			}
			
			// 타겟 포지션을 만듦
			GameObject GO_Target = new GameObject();
			GO_Target.transform.position = TmpPos;
			
			// 적들의 중심을 가리킴
			Vector3 PosRateLine = new Vector3(0.1f,0.7f);
			Tutorial_Line tutorialLine = Mng_MessageBox.instance.GetTutorialLine();
			tutorialLine.Show(GO_Target, PosRateLine);

			while(true) {
				if (GameManager.gameState==GameState.Play) {
					break;
				}
				yield return new WaitForFixedUpdate();
			}

			// 대화 창
			DialogueInPlay dialogueSmall = Mng_MessageBox.instance.GetDialogue(false);
			dialogueSmall.Clear();
			Vector3 PosRateTop = new Vector2(0.5f,0.85f);
			dialogueSmall.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get("Tuto_Item0_0"), PosRateTop, true, false));
			dialogueSmall.Show();
			dialogueSmall.PS_Bling.gameObject.SetActive(false);
			
			TutoArrowForTouch TAFT = null;
			while(true) {
				Vector3 ViewPort = Mng_Controller.instance.CameraMain.WorldToViewportPoint(TmpPos);
				// Time freezes only when the centre lies within 0.02 of the viewport middle on
				// both axes, i.e. almost exactly under the crosshair.
				if(ViewPort.x>=0.48f && ViewPort.x<=0.52f && ViewPort.y>=0.48f && ViewPort.y<=0.52f) {
					Time.timeScale = 0f;

					Mng_Controller.instance.OnStopBreath = true;
					Mng_Controller.instance.OnStopJoystick = true;
					
					// 조준을 풀었음
					Mng_Controller.instance.lastFingerId = -1;
					Mng_Controller.instance.isResetPreviously = true;
					
					// 아이템 1개로
					Mng_Controller.instance.TutoItemCount[0].set(1);
					Mng_Controller.instance.RenewItemCount();
					Mng_Controller.instance.UI_ConsumableItems.SetActive(true);

					// 아이템 0에 화살표 표시
					TAFT = Mng_MessageBox.instance.GetTutoArrowForTouch();
					if(TAFT!=null){
						ArrowData AD = new ArrowData(Mng_Controller.instance.Btn_Items[0].transform.position, 0f, Mng_Controller.instance.Btn_Items[0], null);
						TAFT.AddArrowData(AD);
						TAFT.Show();
						TAFT.CopyBtnLayer(Mng_Controller.instance.Btn_Items[0].gameObject);

						// 대화 창 갱신
						dialogueSmall.Clear();
						dialogueSmall.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get("Tuto_Item0_1"), PosRateTop, true, false));
						dialogueSmall.Show();
						dialogueSmall.PS_Bling.gameObject.SetActive(false);
					}
					
					break;
				}
				yield return new WaitForFixedUpdate();
			}


			while(true) {
				// When the controller reports OnReadyBazooka, time is frozen again. The item panel
				// is hidden and the arrow moves from the item button to the fire button.
				if(Mng_Controller.instance.OnReadyBazooka.get()) {
					
					Time.timeScale = 0f;
					dialogueSmall.Clear();
					dialogueSmall.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get("Tuto_Item0_2"), PosRateTop, true, false));
					dialogueSmall.Show();
					dialogueSmall.PS_Bling.gameObject.SetActive(false);
					
					// 발사 버튼을 가리킴
					UI_BottomRight.SetActive(true);
					Mng_Controller.instance.UI_ConsumableItems.SetActive(false);

					if(TAFT!=null)
						TAFT.Die(true);
					TAFT = Mng_MessageBox.instance.GetTutoArrowForTouch();
					if(TAFT!=null){
						ArrowData AD = new ArrowData(TutoRingPos_Fire.transform.position, 0f, Mng_Controller.instance.Btn_Fire, null);
						TAFT.AddArrowData(AD);
						TAFT.Show();
						TAFT.CopyBtnLayer(Mng_Controller.instance.Btn_Fire.gameObject);
					}
					break;
				}
				yield return new WaitForFixedUpdate();
			}
			
			
			while(true) {
				// Waits for timeScale to rise above 0, then hides the dialogue and line and brings
				// back every HUD part hidden at the start.
				if(Time.timeScale>0f) {
					break;
				}
				yield return new WaitForFixedUpdate();
			}
			
			// 대화 끄기
			dialogueSmall.Hide();
			tutorialLine.Hide();
			
			// 버튼들은 보이도록
			UI_TopLeft.SetActive(true);
			UI_TopRight.SetActive(true);
			UI_BottomRight.SetActive(true);
			Mng_Controller.instance.Btn_Hide.gameObject.SetActive(true);
			Mng_Controller.instance.Btn_Reload.SetActive(true);
			Mng_Controller.instance.UI_ConsumableItems.SetActive(true);
			UI_ZoomInOut.SetActive(true);
			
			GameManager.instance.OnClearTutorial = true;
			
			// Breathing and the joystick stay frozen for 5 more seconds after the tutorial is
			// marked cleared, then are released before the object is removed.
			yield return new WaitForSeconds(5f);
			Mng_Controller.instance.OnStopBreath = false;
			Mng_Controller.instance.OnStopJoystick = false;
		}
		Die(true);
	}
}
