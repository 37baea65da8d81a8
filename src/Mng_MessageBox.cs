/*
 * Runs the app-wide message box layer as a singleton that survives scene loads. It spawns OK,
 * OK/Cancel, purchase, reward, tutorial and other boxes from Resources or asset bundles, tracks
 * open boxes in listMessageBox, and parents them under the popup canvas or the message box canvas.
 * The Escape key is read in OnGUI and routed by scene and by the counters BlockEscape and
 * BeBackButtonMessageBoxQuitCount. It may hide the quit box, close the last tracked box, pause or
 * resume play, or show a toast. Rewards queue in listMessageboxReward and are shown one box at a
 * time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One queued reward entry, handed whole to MessageBox_Reward.Init when it reaches the front of
/// listMessageboxReward.
/// </summary>
public struct MessageboxReward
{
	public GiftType	giftType;
	public int		Value;
	public bool		GoToPostBox;

	public MessageboxReward(GiftType G, int V, bool P)
	{
		this.giftType = G;
		this.Value = V;
		this.GoToPostBox = P;
	}
}

public class Mng_MessageBox : MonoBehaviour
{
	public const int		layer_UI_Backward = 20;
	public const int		layer_UI_Default = 21;
	public const int		layer_UI_Foward = 22;
	public GameObject		GO_CanvasMessageBox;
	public GameObject		GO_CanvasPopup;
	public MessageBox_Reward	Prefab_MessageBox_Reward;

	/// <summary>
	/// Open boxes in the order they were added. Destroyed entries compare equal to null under
	/// Unity's overloaded equality, and they are purged before the list is walked.
	/// </summary>
	public List<MessageBox_Parent>	listMessageBox = new List<MessageBox_Parent>();
	private static Mng_MessageBox _instance = null;

	/// <summary>
	/// Starts at DateTime's default minimum value, so the first Escape press always passes the 0.3
	/// second guard in OnGUI.
	/// </summary>
	private System.DateTime	LastTimeClickBtnBack = new System.DateTime();

	/// <summary>
	/// Finds a Mng_MessageBox in the loaded scenes on first use and caches it; returns null if none
	/// exists.
	/// </summary>
	public static Mng_MessageBox instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof (Mng_MessageBox)) as Mng_MessageBox;
			}
			return _instance;
		}
	}

	private bool SensorBtnBack;
	private GameObject popupQuit;
	/// <summary>
	/// Keeps this manager alive across scene loads and disables the reward template, so every clone
	/// made from it starts inactive until CheckListMessageboxReward activates it.
	/// </summary>
	private void Awake()
	{
		DontDestroyOnLoad(this);
		this.Prefab_MessageBox_Reward.gameObject.SetActive(false);
	}

	private void OnApplicationQuit()
	{
		// Clears the cached singleton at shutdown; a later access to instance searches the scenes
		// again.
		_instance = null;
	}

	// 메세지 박스들을 단계별로 사라지게 할 때, 제일 위의 UI를 삭제할 수 있는 곳은 여기 밖에 없음.
	public void ClearUIInCameras()
	{
		// Only runs when a keep-list is assigned. GetComponentsInChildren returns the root and
		// every active descendant, so UI_Forward itself is destroyed unless it is listed in
		// DefaultUIsInCamera. Inactive descendants are not inspected on their own but go with
		// their destroyed parent, and a kept child of a destroyed parent goes too. Destroy takes
		// effect at the end of the frame.
		if (this.DefaultUIsInCamera != null)
		{
			// UI -> Foward
			// 컴포넌트 요소 - 자식 - 손자 까지 찾기.
			GameObject[] GOs = System.Array.ConvertAll(UI_Forward.GetComponentsInChildren<Transform>(), t => t.gameObject);
			// 컴포넌트 요소가 있으면.
			if (GOs != null)
			{
				// 컴포넌트 요소가 DefaultUIsInCamera와 다르면 Destroy 시킴.
				for (int i = 0; i < GOs.Length; ++i)
				{
					// Stays true unless a linear scan of the keep-list finds this exact object.
					bool Check = true;
					for (int j = 0; j < DefaultUIsInCamera.Length; ++j)
					{
						if (GOs[i] == DefaultUIsInCamera[j])
						{
							Check = false;
							break;
						}
					}

					if (Check)
					{
						Destroy(GOs[i]);
					}
				}
			}

			// UI -> Default
			// 컴포넌트 요소 - 자식 - 손자 까지 찾기.
			GOs = System.Array.ConvertAll(UI_Default.GetComponentsInChildren<Transform>(), t => t.gameObject);
			// 컴포넌트 요소가 있으면.
			if (GOs != null)
			{
				// 컴포넌트 요소가 DefaultUIsInCamera와 다르면 Destroy 시킴.
				for (int i = 0; i < GOs.Length; ++i)
				{
					// Same keep-list test, repeated for the UI_Default hierarchy.
					bool Check = true;
					for (int j = 0; j < DefaultUIsInCamera.Length; ++j)
					{
						if (GOs[i] == DefaultUIsInCamera[j])
						{
							Check = false;
							break;
						}
					}

					if (Check)
					{
						Destroy(GOs[i]);
					}
				}
			}
		}
	}

	// 메세지 박스에서 새로운 박스가 추가 됐을 때.
	// 분명히 외부에서 보이지 않는 메세지 박스 같은 것으로 인해, 뒤로가기를 누를 때 메세지 박스가 사라지게 처리하는 메세지 박스가 있을 대 이처럼 처리해야한다.
	public void BeBackButtonMessageBoxQuit()
	{
		// OnGUI shows the quit box while this count is above zero, ahead of any attempt to close
		// tracked boxes.
		this.BeBackButtonMessageBoxQuitCount++;
	}

	// 메세지 박스에서 삭제됐을 때.
	public void DontBeBackButtonMessageBoxQuit()
	{
		this.BeBackButtonMessageBoxQuitCount--;

		// Clamps at zero, so with a count of 1 two decrements leave 0 rather than -1.
		if (this.BeBackButtonMessageBoxQuitCount <= 0)
		{
			this.BeBackButtonMessageBoxQuitCount = 0;
		}
	}

	// 입력 방지하는 처리가 onoff 될 때.
	public void SetStateBlockEscape(bool TmpBlockEscape)
	{
		// Nested counter: two true calls and then one false leave BlockEscape at 1, which still
		// blocks, and extra false calls stop at 0.
		if (TmpBlockEscape)
		{
			this.BlockEscape++;
		}
		else
		{
			this.BlockEscape--;

			if (this.BlockEscape < 0)
			{
				this.BlockEscape = 0;
			}
		}
	}

	private bool IsBlocked()
	{
		bool Result = false;

		// Escape is blocked while any of four sources holds input: this manager's BlockEscape
		// counter, the UI manager's input block, its single-button mode, or a nonzero server block
		// count.
		if (this.BlockEscape > 0 ||
			UIManager.instance.blockInput ||
			UIManager.instance.OnlyCanTouchButton != null ||
			GameServerManager.Instance.BlockCount > 0)
		{
			Result = true;
		}

		return Result;
	}

	public int	BlockEscape;
	public GameObject	UI_Forward;
	public GameObject	UI_Default;
	public GameObject[]	DefaultUIsInCamera;
	public int	BeBackButtonMessageBoxQuitCount;
	/// <summary>
	/// Handles Escape in priority order. An open quit box is hidden; loading scenes only toast;
	/// dialogue, touch arrows or a positive BeBackButtonMessageBoxQuitCount show the quit box. If
	/// input is not blocked, the tracked box or the scene's own back action runs; otherwise a toast
	/// is shown. The empty catch swallows every exception in this chain.
	/// </summary>
	private void OnGUI()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			try
			{
				// 연따닥으로 인해 뒤로가기가 2번 찍히는 버그 수정
				System.TimeSpan ts = System.DateTime.Now - LastTimeClickBtnBack;
				// OnGUI can run several times in one frame while GetKeyDown stays true for that
				// frame, so this window also drops repeats within a frame. A skipped press does
				// not reset the timestamp, so presses at 0.0 s, 0.1 s and 0.35 s handle the first
				// and third.
				if (ts.TotalSeconds < 0.3f)
					return;

				LastTimeClickBtnBack = System.DateTime.Now;

				string TmpSceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

				MessageBox_Quit TmpMessageBox_Quit = FindObjectOfType(typeof(MessageBox_Quit)) as MessageBox_Quit;
				if (TmpMessageBox_Quit != null)
				{
					// The intro scene's music is paused when its quit box is opened in the
					// 15_Movie_Intro branch below, so hiding that box resumes it here.
					if (string.Equals(TmpSceneName, "15_Movie_Intro"))
					{
						Manager_Movie_Intro TmpScript = FindObjectOfType(typeof(Manager_Movie_Intro)) as Manager_Movie_Intro;
						if (TmpScript != null)
						{
							TmpScript.AS_BGM.Play();
						}
					}
					// MessageBox_Quit 가 켜져있으면
					TmpMessageBox_Quit.HideWithAudio();
				}
				else if (
							string.Equals(TmpSceneName, "0_CI") ||
							string.Equals(TmpSceneName, "10_LoadingDefault") ||
							string.Equals(TmpSceneName, "11_LoadingWithTips")
						)
				{
					// Loading scenes offer no back action, only the toast.
					ShowToast();
				}
				else if (IsThereAnyDialogueInPlay() || IsThereAnyTutoArrowForTouch() || this.BeBackButtonMessageBoxQuitCount > 0)
				{
					// 1. 플레이어가 체험 모드를 선택 했을 때.
					// 2. 음 . . . 나가기 메세지 박스를 보여주기 바란다고 제보된 곳이 있을 때.
					ShowMessageboxQuit();
				}
				else if (IsBlocked() == false)
				{
					bool Check = false;
					if (listMessageBox.Count > 0)
					{

						// The test uses the first tracked entry: a non-popup box always qualifies,
						// a popup only while it is active in the hierarchy. CloseMessageBox then
						// hides the last entry.
						if (listMessageBox[0].IsPopup == false)
						{
							Check = true;
						}
						else if (listMessageBox[0].gameObject.activeInHierarchy)
						{
							Check = true;
						}
					}

					if (Check)
					{
						CloseMessageBox();
					}
					else
					{
						{
							// With no box to close, the scene name picks the back action.
							if (string.Equals(TmpSceneName, "1_Title"))
							{
								// 타이틀이면
								ShowMessageboxQuit();
							}
							else if (string.Equals(TmpSceneName, "15_Movie_Intro"))
							{
								Manager_Movie_Intro TmpScript = FindObjectOfType(typeof(Manager_Movie_Intro)) as Manager_Movie_Intro;
								if (TmpScript != null)
								{
									TmpScript.AS_BGM.Pause();
								}
								ShowMessageboxQuit();
							}
							else if (string.Equals(TmpSceneName, "2_MainMenu"))
							{
								// 메인이면
								if (Mng_PopupInLobby.instance != null && Mng_PopupInLobby.instance.listPopups.Count > 0)
								{
									// Exceptions from HidePopup are ignored here as well as by the
									// outer catch.
									try
									{
										Mng_PopupInLobby.instance.HidePopup();

									}
									catch
									{

									}
								}
								else
								{
									ShowMessageboxQuit();
								}
							}
							else if (GameManager.instance != null && Mng_Scenes.instance != null)
							{
								// 스테이지 모드면
								if (Mng_Scenes.instance.playData.playType != PlayType.League)
								{
									// League play skips this step. Other modes act by state: Ready
									// does nothing, Play pauses and Pause presses Continue.
									if (GameManager.gameState == GameState.Ready)
									{
										// 아직 시작 전이면 아무것도 하지 않음.
									}
									else if (GameManager.gameState == GameState.Play)
									{
										// 기어 다니는 상태 일 때.

										// 이동 불능 상태면.
										if (Time.timeScale == 1.0f)
										{
											// Only pauses when timeScale is exactly 1, so a slowed
											// or stopped game is left as it is.
											GameManager.instance.PauseOn(true);
										}
									}
									else if (GameManager.gameState == GameState.Pause)
									{
										// 일시 정지 팝업이 켜져 있는 상태면
										Popup_Pause TmpPUI = FindObjectOfType(typeof(Popup_Pause)) as Popup_Pause;
										if (TmpPUI != null)
										{
											TmpPUI.Click_BtnContinue();
										}
									}
								}

								// The result screen is checked in every play type, League
								// included, and sends the player to the main menu.
								if (GameManager.gameState == GameState.End)
								{
									// 결과창이 켜져 있는 상태면
									Popup_Result TmpPUI = FindObjectOfType(typeof(Popup_Result)) as Popup_Result;
									if (TmpPUI != null)
									{
										TmpPUI.GoToMainMenu();
									}
								}
							}
						}
					}
				}
				else
				{
					// Blocked input still gets feedback through the toast.
					ShowToast();
				}
			}
			catch
			{
			}
		}
	}

	/// <summary>
	/// Shows the localized WaitBackButton text through AndroidToast, with 0 as the second argument.
	/// </summary>
	private void ShowToast()
	{
		// Toast 표시.
		AndroidToast.ShowToastNotification(Localization.instance.Get("WaitBackButton"), 0);
	}

	public void ShowMessageboxQuit()
	{

		// No quit box is made while the blocking button in Mng_Scenes is active in the hierarchy.
		if (Mng_Scenes.instance.Btn_Block.gameObject.activeInHierarchy == true)
		{
			return;
		}


		// Nothing here checks for an existing quit box; in OnGUI an open one is hidden by the
		// first branch before any branch that calls this can run.
		MessageBox_Quit TmpMessageBox_Quit = (MessageBox_Quit)Instantiate(Resources.Load("Prefabs/MessageBox/MessageBox_Quit", typeof(MessageBox_Quit)), Vector3.zero, Quaternion.identity);
		TmpMessageBox_Quit.Init();
	}

	/// <summary>
	/// Purges destroyed entries, then hides only the most recently added box; with an empty list
	/// nothing is hidden.
	/// </summary>
	public void CloseMessageBox()
	{
		// 맨 위에 있는 단일 MessgaeBox 만 지움.
		while (true)
		{
			bool Check = true;
			for (int i = 0; i < listMessageBox.Count; ++i)
			{
				// After a removal the loop goes on, so the entry shifted into index i waits for
				// the next pass, and passes repeat until one removes nothing. For [null, null, A],
				// pass one removes one null, pass two the other, and pass three finds none.
				if (listMessageBox[i] == null)
				{
					listMessageBox.RemoveAt(i);
					Check = false;
				}
			}

			if (Check)
			{
				break;
			}
		}

		if (this.listMessageBox.Count > 0)
		{
			this.listMessageBox[listMessageBox.Count - 1].HideWithAudio();
		}
	}

	/// <summary>
	/// Purges destroyed entries before appending, so the new box lands at the end, where
	/// CloseMessageBox looks. Popups go under GO_CanvasPopup and other boxes under
	/// GO_CanvasMessageBox, and Supporter.CopyLayer is then called with the new parent and the box.
	/// </summary>
	public void AddMessageBoxToList(MessageBox_Parent TmpMessageBox, bool IsPopup)
	{
		CheckListMessageBox();
		this.listMessageBox.Add(TmpMessageBox);


		{
			{
				if (IsPopup)
				{
					TmpMessageBox.transform.parent = GO_CanvasPopup.transform;
				}
				else
				{
					TmpMessageBox.transform.parent = GO_CanvasMessageBox.transform;
				}


				if (TmpMessageBox.transform.parent != null)
				{
					Supporter.CopyLayer(TmpMessageBox.transform.parent.gameObject, TmpMessageBox.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Parents the object under GO_CanvasPopup, the same canvas AddMessageBoxToList uses for
	/// popups.
	/// </summary>
	public void BeChildUIDefault(GameObject TmpGO)
	{
		{
			TmpGO.transform.parent = GO_CanvasPopup.transform;

			if (TmpGO.transform.parent != null)
			{
				Supporter.CopyLayer(TmpGO.transform.parent.gameObject, TmpGO);
			}
		}
	}

	/// <summary>
	/// Parents the object under GO_CanvasMessageBox, the canvas used for non-popup boxes.
	/// </summary>
	public void BeChildUIFoward(GameObject TmpGO)
	{
		{
			TmpGO.transform.parent = GO_CanvasMessageBox.transform;

			if (TmpGO.transform.parent != null)
			{
				Supporter.CopyLayer(TmpGO.transform.parent.gameObject, TmpGO);
			}
		}
	}

	// MessageBox_Parent의 OnDestroy()에서 유효성 검사 중에 호출이 됨.
	// 자기 자신이 선택 되기 때문에, 추가적으로 작업이 필요하지 않음.
	public void RemoveMessageBoxFromList(GameObject TmpGO)
	{
		// 유효성이 떨어지는 것이 있으면 제거함.
		CheckListMessageBox();
		// Destroyed entries are purged first, so reading gameObject on each entry does not touch a
		// destroyed box. Each pass removes the first match and restarts, so duplicate entries of
		// the same object are all removed; an object not in the list leaves it unchanged.
		while (true)
		{
			bool Check = true;
			for (int i = 0; i < listMessageBox.Count; ++i)
			{
				if (listMessageBox[i].gameObject == TmpGO)
				{
					listMessageBox.RemoveAt(i);
					Check = false;
					break;
				}
			}

			if (Check)
			{
				break;
			}
		}
	}

	// MessageBox 관련 처리에서 Null 참조에 대한 처리.
	// 보통 MessageBox가 Destroy 됐을 때. Null 참조가 발생했음.
	// 이를 처리할 필요가 있음.
	private void CheckListMessageBox()
	{
		// Removes one destroyed entry per pass and restarts from index 0, so no entry is skipped
		// when indices shift; [null, null, A] takes three passes and leaves [A].
		while (true)
		{
			bool Check = true;
			for (int i = 0; i < listMessageBox.Count; ++i)
			{
				if (listMessageBox[i] == null)
				{
					listMessageBox.RemoveAt(i);
					Check = false;
					break;
				}
			}

			if (Check)
			{
				break;
			}
		}
	}

	// App 종료.
	private void QuitApplication()
	{
		Debug.Log("Quit : " + Time.time);

		// Ends the app by killing its own process right after the log line, so OnApplicationQuit
		// above does not run on this path.
		System.Diagnostics.Process.GetCurrentProcess().Kill();
	}

	/// <summary>
	/// The public OK overloads fill in defaults: an empty title, no callback object, an empty
	/// function name and a Value of -1.
	/// </summary>
	public MessageBox_OK OK(string msg)
	{
		return OK(string.Empty, msg, null, string.Empty, -1);
	}

	public MessageBox_OK OK(string title, string msg)
	{
		return OK(title, msg, null, string.Empty, -1);
	}

	public MessageBox_OK OK(string msg, GameObject GO, string FunctionName)
	{
		return OK(string.Empty, msg, GO, FunctionName, -1);
	}

	// OK_GO, OK_FunctionName => OK_GO 자신이 OK_FunctionName 함수를 실행.
	private MessageBox_OK OK(string title, string msg, GameObject GO, string FunctionName, int Value)
	{
		// Loads a fresh MessageBox_OK from Resources on every call and returns it, so callers can
		// adjust it further.
		MessageBox_OK TmpMessageBox_OK = (MessageBox_OK)Instantiate(Resources.Load("Prefabs/MessageBox/MessageBox_OK", typeof(MessageBox_OK)), Vector3.zero, Quaternion.identity);
		TmpMessageBox_OK.Init(title, msg, GO, FunctionName, Value);

		return TmpMessageBox_OK;
	}

	// OK_GO, OK_FunctionName => OK_GO 자신이 OK_FunctionName 함수를 실행.
	public void OKCancel(string msg, GameObject GO, string FunctionName)
	{
		OKCancel(string.Empty, msg, GO, FunctionName, -1);
	}

	// OK_GO, OK_FunctionName => OK_GO 자신이 OK_FunctionName 함수를 실행.
	public void OKCancel(string msg, GameObject GO, string FunctionName, int Value)
	{
		OKCancel(string.Empty, msg, GO, FunctionName, Value);
	}

	// OK_GO, OK_FunctionName => OK_GO 자신이 OK_FunctionName 함수를 실행.
	public void OKCancel(string title, string msg, GameObject GO, string FunctionName)
	{
		OKCancel(title, msg, GO, FunctionName, -1);
	}

	public void OKCancel(string msg, GameObject OK_GO, string OK_FunctionName, GameObject Cancel_GO, string Cancel_FunctionName)
	{
		// Builds the box with the OK callback first, then adds the cancel callback; both use a
		// Value of -1.
		MessageBox_OKCancel TmpMsg = OKCancel(string.Empty, msg, OK_GO, OK_FunctionName, -1);
		TmpMsg.SetCancelValues(Cancel_GO, Cancel_FunctionName, -1);
	}

	// OK_GO, OK_FunctionName => OK_GO 자신이 OK_FunctionName 함수를 실행.
	public MessageBox_OKCancel OKCancel(string title, string msg, GameObject GO, string FunctionName, int Value)
	{
		// Returns the box, which the five-argument overload above needs in order to add the cancel
		// callback.
		MessageBox_OKCancel TmpMessageBox_OK = (MessageBox_OKCancel)Instantiate(Resources.Load("Prefabs/MessageBox/MessageBox_OKCancel", typeof(MessageBox_OKCancel)), Vector3.zero, Quaternion.identity);
		TmpMessageBox_OK.Init(title, msg, GO, FunctionName, Value);

		return TmpMessageBox_OK;
	}

	#region Purchase

	public void Purchase(int gold, int cash, GameObject GO, string FunctionName, int Value = -1)
	{
		Purchase(string.Empty, string.Empty, gold, cash, GO, FunctionName, Value);
	}

	public void Purchase(WalletType walletType, int Price, GameObject GO, string FunctionName, int Value = -1)
	{
		// Gold sends the price as gold with zero cash; every other wallet type goes as cash, so a
		// price of 50 becomes Purchase(0, 50, ...).
		if (walletType == WalletType.Gold)	Purchase(Price, 0, GO, FunctionName, Value);
		else								Purchase(0, Price, GO, FunctionName, Value);
	}

	public void Purchase(string msg, int gold, int cash, GameObject GO, string FunctionName, int Value)
	{
		Purchase(string.Empty, msg, gold, cash, GO, FunctionName, Value);
	}

	public void Purchase(string title, string msg, int gold, int cash, GameObject GO, string FunctionName, int Value)
	{
		// Every Purchase overload ends here; this box comes from the prefab_ui_messagebox_other
		// asset bundle, while the OK boxes come from Resources.
		MessageBox_Purchase TmpMessageBox_Purchase = Manager_AssetBundle.instance.GetGameObjectWithInstantiate("prefab_ui_messagebox_other", "MessageBox_Purchase", Vector3.zero, Quaternion.identity).GetComponent<MessageBox_Purchase>();
		TmpMessageBox_Purchase.Init(title, msg, gold, cash, GO, FunctionName, Value);
	}

	public void Sell(int gold, int cash, GameObject GO, string FunctionName, int Value)
	{
		MessageBox_Purchase TmpMessageBox_Purchase = Manager_AssetBundle.instance.GetGameObjectWithInstantiate("prefab_ui_messagebox_other", "MessageBox_Purchase", Vector3.zero, Quaternion.identity).GetComponent<MessageBox_Purchase>();
		// Reuses the purchase box with a localized sell title and question.
		TmpMessageBox_Purchase.Init(Localization.instance.Get("MessageBoxTitle_Sell"), Localization.instance.Get("QSell"), gold, cash, GO, FunctionName, Value);
	}

	#endregion


	#region ModifyPlayerName

	public void ModifyPlayerName()
	{
		// Only spawns the box; no Init call is made here.
		MessageBox_ModifyPlayerName TmpMBMPlayerName = Manager_AssetBundle.instance.GetGameObjectWithInstantiate("prefab_ui_messagebox_other", "MessageBox_ModifyPlayerName", Vector3.zero, Quaternion.identity).GetComponent<MessageBox_ModifyPlayerName>();
	}

	#endregion

	#region Coupon
	public void Coupon()
	{
		// Only spawns the box; no Init call is made here.
		MessageBox_Coupon TmpMessageBox = Manager_AssetBundle.instance.GetGameObjectWithInstantiate("prefab_ui_messagebox_other", "MessageBox_Coupon", Vector3.zero, Quaternion.identity).GetComponent<MessageBox_Coupon>();
	}
	#endregion

	#region 월급/이벤트 추천
	public void WalletRecommand(int RecommandType, bool OpenByClick)
	{
		MessageBox_WalletRecommand TmpMessageBox_WalletRecommand = Manager_AssetBundle.instance.GetGameObjectWithInstantiate("prefab_ui_messagebox_other", "MessageBox_WalletRecommand", Vector3.zero, Quaternion.identity).GetComponent<MessageBox_WalletRecommand>();
		TmpMessageBox_WalletRecommand.Init(RecommandType, OpenByClick);
	}
	#endregion

	#region 체험단원 정보
	public void UserInfo(UserInStage userinstage)
	{
		MessageBox_UserInfo TmpMessageBox_UserInfo = Manager_AssetBundle.instance.GetGameObjectWithInstantiate("prefab_ui_messagebox_other", "MessageBox_UserInfo", Vector3.zero, Quaternion.identity).GetComponent<MessageBox_UserInfo>();
		TmpMessageBox_UserInfo.Init(userinstage);
	}
	#endregion

	#region Reward
	// 리워드는 창 하나 만들어 두고 큐 처리해주자.
	public List<MessageboxReward>	listMessageboxReward = new List<MessageboxReward>();

	// UIStorage에서 보상은 이 메세지박스로 시작해서 GetReward로 끝난다
	// GetReward는 재화증가, 우편함 추가, 우편함 확인 세가지를 모두 해준다
	public void Reward(GiftType giftType, int Value, bool GoToPostBox)
	{
		// A box is spawned only when this entry is the first in the queue; Reward(A) then
		// Reward(B) shows A and leaves B waiting at index 1.
		this.listMessageboxReward.Add(new MessageboxReward(giftType, Value, GoToPostBox));

		if (this.listMessageboxReward.Count == 1)
		{
			CheckListMessageboxReward();
		}
	}

	public void CheckListMessageboxReward()
	{
		// Shows the front entry in a new clone of the disabled template; with an empty queue
		// nothing happens. Calling this again without RemoveMessageboxReward shows the same front
		// entry a second time.
		if (this.listMessageboxReward.Count > 0)
		{
			MessageBox_Reward TmpMessageBox_Reward = (MessageBox_Reward)Instantiate(
				this.Prefab_MessageBox_Reward, Vector3.zero, Quaternion.identity);

			if (TmpMessageBox_Reward != null)
			{
				TmpMessageBox_Reward.gameObject.SetActive(true);
				TmpMessageBox_Reward.Init(this.listMessageboxReward[0]);
			}
		}
	}

	public void RemoveMessageboxReward()
	{
		if (this.listMessageboxReward.Count > 0)
		{
			// Drops the front entry; a following CheckListMessageboxReward then shows the next
			// one. After Reward(A), Reward(B) and one removal, the next box shows B.
			this.listMessageboxReward.RemoveAt(0);
		}
	}
	#endregion

	public void ShowLevelUpPopup()
	{
		// Only the one instance FindObjectOfType returns is hidden before a fresh box is spawned.
		MessageBox_LevelUp Temp = FindObjectOfType(typeof(MessageBox_LevelUp)) as MessageBox_LevelUp;
		if (Temp != null)
		{
			Temp.Hide();
		}

		MessageBox_LevelUp TmpMessageBox_LevelUp = Manager_AssetBundle.instance.GetGameObjectWithInstantiate("prefab_ui_messagebox_other", "MessageBox_LevelUp", Vector3.zero, Quaternion.identity).GetComponent<MessageBox_LevelUp>();
	}

	public void ShowNotEnoughCoin(int CoinType)
	{
		// Any existing box found is hidden first, so repeated calls do not stack two visible
		// boxes.
		MessageBox_NotEnoughCoin Temp = FindObjectOfType(typeof(MessageBox_NotEnoughCoin)) as MessageBox_NotEnoughCoin;
		if (Temp != null)
		{
			Temp.Hide();
		}

		Temp = Manager_AssetBundle.instance.GetGameObjectWithInstantiate("prefab_ui_messagebox_other", "MessageBox_NotEnoughCoin", Vector3.zero, Quaternion.identity).GetComponent<MessageBox_NotEnoughCoin>();
		// Init runs only when the spawned object carries the component.
		if (Temp != null)
		{
			Temp.Init(CoinType);
		}
	}

	// WaitAndShow 안에서 로직점 필요없이 처리 할 수 있으면서 위치 보정 값이 필요 없을 때.
	public TutoRing GetTutoRing(Vector3 SpawnPos, float SizeRate)
	{
		// Moves the spawn point 5 units toward negative z, so (0, 0, 0) becomes (0, 0, -5).
		SpawnPos.z -= 5f;

		TutoRing TmpTutoRing = Manager_AssetBundle.instance.GetGameObjectWithInstantiate("prefab_ui_tutorial", "TutoRing", SpawnPos, Quaternion.identity).GetComponent<TutoRing>();
		// SizeRate scales all three axes equally and replaces the prefab's own scale; 1.5 gives
		// (1.5, 1.5, 1.5).
		TmpTutoRing.transform.localScale = SizeRate * Vector3.one;

		return TmpTutoRing;
	}

	public TutoFinger GetTutoFinger(Vector3 SpawnPos, bool IsLeft)
	{
		// Same 5-unit z shift as the ring.
		SpawnPos.z -= 5f;

		TutoFinger TmpTutoFinger = Manager_AssetBundle.instance.GetGameObjectWithInstantiate("prefab_ui_tutorial", "TutoFinger", SpawnPos, Quaternion.identity).GetComponent<TutoFinger>();
		if (TmpTutoFinger != null)
		{
			TmpTutoFinger.Init(IsLeft);
		}

		return TmpTutoFinger;
	}

	public TutoArrowMove GetTutoArrowMove(Vector3 TmpPosStart, Vector3 TmpPosEnd, float TmpAnimTime)
	{
		// Spawned at CVPlay's pooling position; Init then receives the start point, end point and
		// animation time.
		TutoArrowMove TmpTAM = Manager_AssetBundle.instance.GetGameObjectWithInstantiate("prefab_ui_tutorial", "TutoArrowMove", CVPlay.GetPositionOfPoolingObjects(), Quaternion.identity).GetComponent<TutoArrowMove>();
		TmpTAM.Init(TmpPosStart, TmpPosEnd, TmpAnimTime);

		return TmpTAM;
	}

	public bool IsThereAnyDialogueInPlay()
	{
		// FindObjectOfType only sees active objects, so a dialogue returned inactive by
		// GetDialogue does not count until it is activated.
		DialogueInPlay TmpScript = FindObjectOfType(typeof(DialogueInPlay)) as DialogueInPlay;
		if (TmpScript != null)
		{
			return true;
		}

		return false;
	}

	public bool IsThereAnyTutoArrowForTouch()
	{
		TutoArrowForTouch TmpScript = FindObjectOfType(typeof(TutoArrowForTouch)) as TutoArrowForTouch;
		if (TmpScript != null)
		{
			return true;
		}

		return false;
	}

	public TutoArrowForTouch GetTutoArrowForTouch()
	{
		TutoArrowForTouch TmpScript = Manager_AssetBundle.instance.GetGameObjectWithInstantiate("prefab_ui_tutorial", "TutoArrowForTouch", CVPlay.GetPositionOfPoolingObjects(), Quaternion.identity).GetComponent<TutoArrowForTouch>();
		return TmpScript;
	}

	public DialogueInPlay GetDialogue(bool IsBig)
	{
		DialogueInPlay TmpScript = null;

		{
			Vector3 TmpPos = CVPlay.GetPositionOfPoolingObjects();
			// The depth is fixed at 3000, whatever the z of the pooling position.
			TmpPos.z = 3000f;

			if (IsBig)
			{
				TmpScript = Manager_AssetBundle.instance.GetGameObjectWithInstantiate("prefab_ui_tutorial", "Dialogue_Large", TmpPos, Quaternion.identity).GetComponent<DialogueInPlay>();
			}
			else
			{
				TmpScript = Manager_AssetBundle.instance.GetGameObjectWithInstantiate("prefab_ui_tutorial", "Dialogue_Small", TmpPos, Quaternion.identity).GetComponent<DialogueInPlay>();
			}
		}
		// Parented under the popup canvas, then hidden and deactivated. The caller has to show it,
		// and until it is active IsThereAnyDialogueInPlay does not see it.
		this.BeChildUIDefault(TmpScript.gameObject);

		TmpScript.Hide();
		TmpScript.gameObject.SetActive(false);

		return TmpScript;
	}

	public Tutorial_Line GetTutorialLine()
	{
		Tutorial_Line TmpScript = Manager_AssetBundle.instance.GetGameObjectWithInstantiate("prefab_ui_tutorial", "Tutorial_Line", CVPlay.GetPositionOfPoolingObjects(), Quaternion.identity).GetComponent<Tutorial_Line>();
		// Parented under the popup canvas like the dialogues, but returned active.
		this.BeChildUIDefault(TmpScript.gameObject);

		return TmpScript;
	}

	public void ShowTutorialStageMode(PlayGoalType goalType)
	{
		// Any existing stage-mode tutorial is hidden before a new one is spawned and initialized
		// with the goal type.
		Tutorial_StageMode Temp = FindObjectOfType(typeof(Tutorial_StageMode)) as Tutorial_StageMode;
		if (Temp != null)
		{
			Temp.Hide();
		}

		Temp = Manager_AssetBundle.instance.GetGameObjectWithInstantiate("prefab_ui_messagebox_other", "Tutorial_StageMode", Vector3.zero, Quaternion.identity).GetComponent<Tutorial_StageMode>();
		if (Temp != null)
		{
			Temp.Init(goalType);
		}
	}

	public void ShowPopupStageLimit(int EpisodeIndex, int StageIndex)
	{
		// Indices are zero-based and shown one-based: EpisodeIndex 0 and StageIndex 4 give "[ 1-5
		// ]" on a new line below the localized message.
		string TmpString = Mng_Text.CombineString("[ ", (EpisodeIndex + 1).ToString(), "-", (StageIndex + 1).ToString(), " ]");
		instance.OK(Mng_Text.CombineString(Localization.instance.Get("MsgStageLimit"), "\n", TmpString));

		Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.CanNot, true);
	}

	#region 공용 메시지 창

	public void Error(string msg)
	{
		// Only logs; no box is shown.
		Debug.Log(msg);
	}

	#endregion
}
