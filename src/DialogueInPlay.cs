/*
 * Dialogue box that shows a queue of DialogueContent entries one at a time with a typewriter
 * effect. Show takes the first queued entry, sets up the character, text slot, screen position,
 * background and lights, then removes it from the queue. Hide either shows the next entry or
 * deactivates the box. FillText reveals the message over AnimTime, driven by FixedUpdate while
 * time runs and by OnGUI while Time.timeScale is zero, and SetFullText ends the typing. The static
 * DialogueCount tracks open boxes, and while a tutorial manager exists, input stays locked until
 * the text is fully shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class DialogueInPlay : MonoBehaviour {
	/// <summary>
	/// Raised in Show only when the box goes from inactive to active, lowered in Hide and clamped
	/// at zero.
	/// </summary>
	public static int DialogueCount = 0;

	public PackedSprite PS_Bling;
	public PackedSprite PS_Character;
	public GameObject[] UI_Lights;
	public UnityText UT_CharacterName;
	public UnityText UT_Message_WithCharacter;
	public UnityText UT_Message_WithoutCharacter;
	public PackedSprite[] PS_BGs;

	/// <summary>
	/// Works as a queue: index 0 is the next entry Show displays.
	/// </summary>
	public List<DialogueContent> listDialogueContent = new List<DialogueContent>();
	
	/// <summary>
	/// When set, Hide with an empty queue leaves the box visible and DialogueCount unchanged.
	/// </summary>
	public bool OnBlockHide = false;
	/// <summary>
	/// Arrow taken for the current entry. It is shown only once typing finishes, then dropped.
	/// </summary>
	private TutoArrowForTouch TAFT = null;

	public bool OnReadText = false;
	public float IntervalTimeTextTyping = 0.1f;
	/// <summary>
	/// The whole message types out over one second, whatever its length.
	/// </summary>
	private const float AnimTime = 1.0f;

	public bool OnFinishReading = false;
	public int FinishReadingState = 0;
	public float FinishReadingDeltaTime = 0;

	private string strMessageFull;
	private string strMessage;

	private float DeltaTime = 0.0f;
	private float DeltaTimeTextTyping = 0.0f;

	public void Clear(){ 
		listDialogueContent.Clear();

		if(UT_Message_WithCharacter != null){
			UT_Message_WithCharacter.Text = string.Empty;
		}

		if(UT_Message_WithoutCharacter != null){
			UT_Message_WithoutCharacter.Text = string.Empty;
		}

	}

	public void AddDialogue(DialogueContent dialogueContent){
		listDialogueContent.Add(dialogueContent);
	}

	/// <summary>
	/// Does nothing while the queue is empty.
	/// </summary>
	public void Show(){
		if(listDialogueContent.Count > 0){
			if(Manager_Tutorial_Main.instance != null){
				UIManager.instance.LockInput();

				if(Mng_MessageBox.instance != null){
					Mng_MessageBox.instance.SetStateBlockEscape(true);
				}

			}

			OnReadText = true;

			OnFinishReading = false;
			FinishReadingState = 0;
			FinishReadingDeltaTime = 0;

			strMessage = string.Empty;
			strMessageFull = string.Empty;

			DeltaTime = 0;

			TAFT = null;
			DialogueContent sentContent = listDialogueContent[0];
			strMessage = sentContent.strMessage;

			if (sentContent.arrowData != null) {
				TAFT = Mng_MessageBox.instance.GetTutoArrowForTouch();

				if (TAFT != null) {
					TAFT.AddArrowData (sentContent.arrowData);
					TAFT.ShowBlock ();
				}

			}

			if (sentContent.dialogueCharacter != DialogueCharacter.Off) {
				int TmpAnim = 0;
				string TmpName = string.Empty;
				// Only TeamLeader has a case. Other characters keep animation 0 and an empty
				// localization key.
				switch (sentContent.dialogueCharacter) {
				case DialogueCharacter.TeamLeader:
					TmpAnim = 0;
					TmpName = "Dialogue_Character_TeamLeader";
					break;
				}

				if (PS_Character != null) {
					PS_Character.gameObject.SetActive (true);
					PS_Character.PlayAnim (TmpAnim);
				}

				if (UT_CharacterName != null) {
					UT_CharacterName.gameObject.SetActive (true);
					UT_CharacterName.Text = Localization.instance.Get (TmpName);
				}

				if (UT_Message_WithCharacter != null) {
					UT_Message_WithCharacter.gameObject.SetActive (true);
				}

				if (UT_Message_WithoutCharacter != null) {
					UT_Message_WithoutCharacter.gameObject.SetActive (false);
				}

			} else {

				if (PS_Character != null) {
					PS_Character.gameObject.SetActive (false);
				}

				if (UT_CharacterName != null) {
					UT_CharacterName.gameObject.SetActive (false);
				}

				if (UT_Message_WithCharacter != null) {
					UT_Message_WithCharacter.gameObject.SetActive (false);
				}

				if (UT_Message_WithoutCharacter != null) {
					UT_Message_WithoutCharacter.gameObject.SetActive (true);
				}
			}

			// SetMessage writes only to active text objects, so the text is cleared after the
			// character and non-character slots are switched.
			SetMessage (string.Empty);

			Vector3 TmpPos = Vector3.zero;
			// SpawnPosRate is relative to the virtual screen. For example, (1, 0.5) with width
			// 1280 gives x = 640 and y = 0, with (0.5, 0.5) at the centre.
			TmpPos.x = (sentContent.SpawnPosRate.x-0.5f) * AManager.instance.ScreenWidth;
			TmpPos.y = (sentContent.SpawnPosRate.y-0.5f) * AManager.instance.ScreenHeight;
			TmpPos.z = this.transform.position.z;
			this.transform.position = TmpPos;
			if (PS_BGs != null) {
				int TmpAnim = 0;
				// Background animation 0 is used for blue entries and 1 for the rest.
				if (!sentContent.IsBlue) {
					TmpAnim = 1;
				}
				for (int i = 0; i < PS_BGs.Length; i++) {
					PS_BGs [i].PlayAnim (TmpAnim);
				}
			}

			if (UI_Lights != null) {
				bool state = sentContent.OnLight;
				for (int i = 0; i < UI_Lights.Length; i++) {
					UI_Lights [i].SetActive (state);
				}
			}

			if (!this.gameObject.activeInHierarchy) {
				DialogueCount++;
			}
			this.gameObject.SetActive(true);

			

			// The entry is removed only after all its data is applied, so Hide's Count check
			// reflects the entries still waiting.
			listDialogueContent.RemoveAt(0);

			if(PS_Bling != null){
				// Outside the tutorial the bling sprite stays hidden.
				if (Manager_Tutorial_Main.instance != null) {
					StartCoroutine (BlingBGInCoroutine (sentContent.IsBlue));
				}else{
					PS_Bling.gameObject.SetActive (false);
				}
			}
		}
	}

	public void SetMessage(string TmpMessage){
		if(UT_Message_WithCharacter != null){ if(UT_Message_WithCharacter.gameObject.activeInHierarchy){
				UT_Message_WithCharacter.Text = TmpMessage;
			}
		}
		if(UT_Message_WithoutCharacter != null){ if(UT_Message_WithoutCharacter.gameObject.activeInHierarchy){
				UT_Message_WithoutCharacter.Text = TmpMessage;
			}
		}
	}

	private void Click_Hide(){
		Mng_Audios.instance.PlayOneShotAudioInMain (AudioEffectInMain.Click_BtnOn, true);
		Hide();
	}

	public void Hide(){
		// While a Mng_LoadingSceneToPlay exists, Hide does nothing and the box stays as it is.
		Mng_LoadingSceneToPlay TmpMng_LoadingSceneToPlay = GameObject.FindObjectOfType (typeof(Mng_LoadingSceneToPlay)) as Mng_LoadingSceneToPlay;
		if (TmpMng_LoadingSceneToPlay != null) {
			return;
		}

		// Later entries are shown in place and do not change DialogueCount, because the box is
		// already active.
		if (listDialogueContent.Count > 0) {
			SetMessage(string.Empty);
			Show();
		} else {

			if (!OnBlockHide) {
				DialogueCount--;

				if (DialogueCount <= 0) {
					DialogueCount = 0;
				}

				this.gameObject.SetActive (false);
			}
		}
	}

	void FixedUpdate () {
		if (OnReadText) {
			if (Time.timeScale > 0) {
				FillText (Time.deltaTime);

				DeltaTimeTextTyping += Time.deltaTime;
				// The typing sound plays once every IntervalTimeTextTyping seconds of scaled time
				// while text is still being revealed.
				if (DeltaTimeTextTyping >= IntervalTimeTextTyping) {
					DeltaTimeTextTyping = 0;
					Mng_Audios.instance.PlayOneShotAudioInMain (AudioEffectInMain.TextTyping, true);
				}

			}
		}

		if (OnFinishReading) {
			if (Time.timeScale > 0) {
				FinishReading (Time.deltaTime);
			}
		}
	}

	/// <summary>
	/// Takes over typing while the game is paused at time scale zero, using half the unscaled frame
	/// time; OnGUI can run several times per frame.
	/// </summary>
	void OnGUI(){
		if (OnReadText) {
			if (Time.timeScale <= 0) {
				FillText (Time.unscaledDeltaTime * 0.5f);
			}
		}

		if (OnFinishReading) {
			if (Time.timeScale <= 0) {
				FinishReading (Time.unscaledDeltaTime * 0.5f);
			}
		}
	}

	void FinishReading(float TmpDeltaTime){
	}

	/// <summary>
	/// For a 10-character message with 0.25 s elapsed, the rate is 0.25 and ceil(2.5) shows 3
	/// characters. Once the rate reaches 1, SetFullText ends typing.
	/// </summary>
	void FillText(float TmpDeltaTime){
		DeltaTime += TmpDeltaTime;

		float TmpRate = DeltaTime / AnimTime;

		if (TmpRate > 1) {
			TmpRate = 1;
		}

		int TmpNum = Mathf.CeilToInt (strMessage.Length * TmpRate);

		SetMessage (strMessage.Substring (0, TmpNum));

		if (TmpRate >= 1) {
			SetFullText ();
		}
	}

	/// <summary>
	/// Guarded by OnReadText, so it acts only once per entry.
	/// </summary>
	void SetFullText(){
		if(OnReadText){
			if(Manager_Tutorial_Main.instance != null ){
				UIManager.instance.UnlockInput ();
				Mng_MessageBox.instance.SetStateBlockEscape(false);
			}
			SetMessage (strMessage);
			if(TAFT != null){
				TAFT.Show();
			}
			OnReadText = false;
			OnFinishReading = true;
			FinishReadingState = 0;
			FinishReadingDeltaTime = 0;

			// The shown text moves to strMessageFull, and strMessage is emptied until the next
			// Show.
			strMessageFull = strMessage;
			strMessage = string.Empty;

			DeltaTime = 0;

			TAFT = null;
		}
	}

	/// <summary>
	/// Fades the bling sprite in over 0.2 s, from the blue or orange origin colour to opaque white,
	/// then back out over 0.2 s to transparent. It stops early if the sprite is deactivated.
	/// </summary>
	public IEnumerator BlingBGInCoroutine(bool IsBlue){
		PS_Bling.gameObject.SetActive (true);

		Color TmpColorOrigin = Color.white;

		if (IsBlue) {
			TmpColorOrigin = Supporter.GetColorFromInteger (0, 198, 255, 255);
		} else {
			TmpColorOrigin = Supporter.GetColorFromInteger (255, 62, 0, 255);
		}

		Color TmpColorTarget = Color.white;

		// In
		float AnimTimeBling = 0.2f;
		float DeltaTimeBling = 0.0f;
		while (true) {
			if (PS_Bling.gameObject.activeInHierarchy) {
				DeltaTimeBling += Time.smoothDeltaTime;

				float TmpRateColor = (DeltaTimeBling / AnimTimeBling);

				if (TmpRateColor > 1) {
					TmpRateColor = 1;
				}

				// A quarter sine wave eases the blend: fast at the start, slowing as it nears 1.
				float SinRate = Mathf.Sin (TmpRateColor * 0.5f * Mathf.PI);

				Color TmpColorBling = Color.Lerp (TmpColorOrigin, TmpColorTarget, SinRate);
				TmpColorBling.a = Mathf.Lerp (0f, 1f, SinRate);
				PS_Bling.Color = TmpColorBling;

				if (TmpRateColor >= 1) {
					break;
				}

				yield return new WaitForFixedUpdate ();
			} else {
				break;
			}
		}

		// Out
		AnimTimeBling = 0.2f;
		DeltaTimeBling = 0.0f;
		while (true) {
			if (PS_Bling.gameObject.activeInHierarchy) {
				DeltaTimeBling += Time.smoothDeltaTime;

				float TmpRateColor = (DeltaTimeBling / AnimTimeBling);

				if (TmpRateColor > 1) {
					TmpRateColor = 1;
				}

				float SinRate = Mathf.Sin (TmpRateColor * 0.5f * Mathf.PI);

				Color TmpColorBling = Color.Lerp (TmpColorTarget, TmpColorOrigin, SinRate);
				TmpColorBling.a = Mathf.Lerp (1f, 0f, SinRate);
				PS_Bling.Color = TmpColorBling;

				if (TmpRateColor >= 1) {
					break;
				}

				yield return new WaitForFixedUpdate ();
			} else {
				break;
			}
		}

		if (PS_Bling.gameObject.activeInHierarchy) {
			PS_Bling.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// The box does not survive a scene load.
	/// </summary>
	void OnLevelWasLoaded () {
		Destroy (this.gameObject);
	}
}

/// <summary>
/// One dialogue entry: who speaks, the text, the relative screen position, the colour theme, the
/// lights and an optional touch arrow.
/// </summary>
public class DialogueContent{
	public DialogueCharacter dialogueCharacter;
	public string strMessage;
	public Vector2 SpawnPosRate;

	public bool IsBlue = false;
	public bool OnLight = false;

	public ArrowData arrowData = null;

	/// <summary>
	/// O defaults to true here, while the field's own initializer is false.
	/// </summary>
	public DialogueContent(DialogueCharacter D, string M, Vector2 P, bool B, bool O = true){
		dialogueCharacter = D;
		strMessage = M;
		SpawnPosRate = P;
		IsBlue = B;
		OnLight = O;

		arrowData = null;
	}

	/// <summary>
	/// Stores a new ArrowData built from the given one, and null clears it.
	/// </summary>
	public void AddArrowData(ArrowData TmpArrowData){
		if (TmpArrowData != null) {
			arrowData = new ArrowData (TmpArrowData);
		} else {
			arrowData = null;
		}
		
	}

}
