/*
 * Shows the player's Facebook invitations, with a countdown on pending ones, plus the invite
 * reward tiers and a progress bar. Showing the popup first drops expired invites, then RenewAll
 * builds the list and reward slots, and finally the friend list is requested when logged in.
 * RenewFriends fills the scroll list and listLIC in parallel, pending invites first and completed
 * ones after. It then starts a once-per-second refresh in FixedUpdate, which RenewInviteTime uses
 * to update each pending row's remaining time. Click_BtnInvite logs in, fetches friends or sends
 * an invite, depending on the Facebook manager's state.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 초대 팝업.
/// </summary>
public class Popup_Invite : Popup_Parent
{
    public InviteRewardSlot slotDefault;          // 초기 보상 슬롯.
    /// <summary>
    /// Each slot is given the completed invite count so it can show its own progress.
    /// </summary>
    public InviteRewardSlot[] slots;              // 목록 슬롯.
    public UnityText UT_CompleteInvite;          // 완료 초대 텍스트.
    public UnityText UT_ExplanationInvite;       // 초대 설명 텍스트.
    public UIProgressBar Prg_Rate;               // 달성 진행 바.

    public UIScrollList scrollList;     // 요청 정보 목록.
    public LIC_Friends Prefab_LIC_Friends;      // 요청 정보.

    public UnityText UT_State;          // 요청 상태 텍스트.

    /// <summary>
    /// Turned on only when the list has rows; RenewInviteTime turns it off once listLIC is empty.
    /// </summary>
    bool OnRenewInviteTime=false;       // 남은 시간을 갱신해야 하는 순간인가?
    /// <summary>
    /// Seconds accumulated toward the next countdown refresh.
    /// </summary>
    float DeltaTime = 0.0f;             // 갱신 시간.

    /// <summary>
    /// Row components in the order they were added to the scroll list; RenewInviteTime looks up
    /// each row's pending invite by FBID.
    /// </summary>
    List<LIC_Friends> listLIC = new List<LIC_Friends>();

    /// <summary>
    /// 팝업 출력시 할 일.
    /// </summary>
    protected override void ShowListener()
    {
        GameData.invitefriend.CheckTimeOverInviteInfo();    // 시간이 초과된 요청 정보 제거.

        RenewAll(); // 갱신.

        if (Manager_Facebook.instance.IsLogIn() == true)        // 로그인된 상태라면...
        {
            Manager_Facebook.instance.GetFriends();     // 페이스북 친구들 가져오기.
        }
    }

    protected override void HideListener()
    {
        // Clearing the rows on hide means they are rebuilt from game data on the next show.
        scrollList.ClearList(true);
    }

    public void RenewAll()
    {
        Manager_BackGround.instance.ShowBackGroundWithLight(Vector3.zero, 1.0f, BackGroundLayer.Main);

        RenewFriends();             // 리스트 갱신하기.
        RenewRewardInvite();        // 보상 슬롯 갱신하기.
    }

    void RenewFriends()
    {
        listLIC.Clear();
        scrollList.ClearList(true);
        UT_State.Text = string.Empty;

        if (Manager_Facebook.instance.IsLogIn())    // 로그인된 상태라면...
        {
            Rect clippingRect = Supporter.GetClipplingRect(scrollList);
            scrollList.positionItemsImmediately = true;

            // The prefab is active only while rows are cloned from it and is disabled again
            // afterwards.
            Prefab_LIC_Friends.gameObject.SetActive(true);

            for (int i = 0; i < GameData.invitefriend.listInviteInfo.Count; i++)    // 현재 보낸 초대 로우 갱신.
            {
                LIC_Friends LIC = Instantiate(Prefab_LIC_Friends) as LIC_Friends;
                // Pending rows are built with false and completed rows with true as the second
                // argument.
                LIC.RenewProfile(GameData.invitefriend.listInviteInfo[i].ID, false, clippingRect);
                UIListItemContainer container = LIC.GetComponent<UIListItemContainer>();
                if (container != null)
                {
                    container.MakeChild(LIC.gameObject);
                    scrollList.AddItem(container);
                    listLIC.Add(LIC);
                }
            }

            for (int i = 0; i < GameData.invitefriend.listComplete.Count; i++)      // 완료된 초대 로우 생성 및 갱신.
            {
                LIC_Friends LIC = Instantiate(Prefab_LIC_Friends)as LIC_Friends;
                LIC.RenewProfile(GameData.invitefriend.listComplete[i], true, clippingRect);
                UIListItemContainer container = LIC.GetComponent<UIListItemContainer>();
                if(container!=null)
                {
                    container.MakeChild(LIC.gameObject);
                    scrollList.AddItem(container);
                    listLIC.Add(LIC);
                }
            }

            scrollList.UpdateCamera();
            scrollList.repositionOnEnable = false;
            scrollList.SetSelectedItem(0);

            Prefab_LIC_Friends.gameObject.SetActive(false);

            DeltaTime = 0.0f;

            // With rows present, the countdown starts at once instead of waiting for the first
            // second.
            if (scrollList.Count > 0)
            {
                UT_State.Text = string.Empty;

                OnRenewInviteTime = true;
                RenewInviteTime();
            }
            else
            {
                UT_State.Text = Localization.instance.Get("SuggestInviteFriends");
                OnRenewInviteTime = false;
            }
        }
        else
        {
            UT_State.Text = Localization.instance.Get("NeedToLoginFacebook");
        }
    }

    void FixedUpdate()
    {
        if (OnRenewInviteTime == true)
        {
            // FixedUpdate runs once per physics step, where Time.deltaTime reads as the fixed step
            // length; the sum is checked against one second.
            DeltaTime += Time.deltaTime;

            if (DeltaTime >= 1.0f)
            {
                DeltaTime = 0.0f;
                RenewInviteTime();
            }
        }
    }

    void RenewInviteTime()
    {
        DeltaTime = 0.0f;

        if (listLIC.Count > 0)
        {
            for (int i = 0; i < listLIC.Count; i++)                 // 리스트에 있는 항목들 갱신.
            {
                int VaildIndex = -1;

                for (int j = 0; j < GameData.invitefriend.listInviteInfo.Count; j++)  // 유효한 대상의 인덱스를 가져온다.
                {
                    // Completed rows update only when their ID also appears among pending invites;
                    // otherwise RenewTime is never called for them.
                    if (string.Equals(listLIC[i].FBID, GameData.invitefriend.listInviteInfo[j].ID))
                    {
                        VaildIndex = j;
                        break;
                    }
                }

                if (VaildIndex >= 0)    // 유효한 대상이라면...
                {
                    InviteInfo info = GameData.invitefriend.listInviteInfo[VaildIndex];

                    // Invites expire seven days after their InviteTime, measured against the game
                    // server's current time.
                    System.DateTime InviteEndTime = info.InviteTime.AddDays(7);    // 초대가 만료되는 서버시간.
                    System.TimeSpan TotalTime = (InviteEndTime - GameServerManager.GetCurrentServerTime());  // 만료시간과 로컬 시간차.

                    int Day = TotalTime.Days;
                    int Hour = TotalTime.Hours;
                    int Min = TotalTime.Minutes;
                    int Sec = TotalTime.Seconds;

                    // Each part is padded to two digits; 2 days, 3 h, 4 min and 5 s give
                    // 02:03:04:05.
                    string EndTime =
                            (Day).ToString("00") + ":" +
                            (Hour).ToString("00") + ":" +
                            (Min).ToString("00") + ":" +
                            (Sec).ToString("00");

                    listLIC[i].RenewTime(EndTime);
                }
            }

            // Expired entries are removed from the data after the rows are drawn; their rows stay
            // in the list but no longer match, so they stop updating.
            GameData.invitefriend.CheckTimeOverInviteInfo();    // 시간이 초과된 요청 정보 제거.
        }
        else
        {
            OnRenewInviteTime = false;
        }
    }

    /// <summary>
    /// 초대 보상 설명 슬롯들 갱신.
    /// </summary>
    void RenewRewardInvite()
    {
        // The default slot always shows 5 cash with progress 0.
        slotDefault.Renew(new InviteRewardSet(0, GiftType.Cash, 5), 0);

        int Goal = GetMaxGoal();
        uint CompleteCount = (uint)GameData.invitefriend.listComplete.Count;

        for (int i = 0; i < slots.Length; i++)
        {
            InviteRewardSet inviteRewardSet = CVInvite.GetInviteRewardSet(i);
            slots[i].Renew(inviteRewardSet, CompleteCount);
        }

        // Progress is completions divided by the largest goal; 3 completions against a largest
        // goal of 10 give 0.3.
        float Rate = (float)CompleteCount / Goal;
        Prg_Rate.Value = Rate;

        string Res_CompleteInvite = Localization.instance.Get("Title_CompleteInvite") +
                                    " : " +
                                    Mng_Text.GetColorString(CompleteCount.ToString("N0"), "cyan");
        UT_CompleteInvite.Text = Res_CompleteInvite;

        string Res_AlertInvite = Mng_Text.GetColorString(Localization.instance.Get("Title_AlertInvite"), "red");
        UT_ExplanationInvite.Text = Res_AlertInvite;
    }

    /// <summary>
    /// 초대하기 버튼 클릭 이벤트.
    /// </summary>
    void Click_BtnInvite()
    {
        if (Manager_Facebook.instance != null)
        {
            if (Manager_Facebook.instance.IsLogIn() == true)                    // 로그인된 상태라면...
            {
                // When this flag is true, an invite is sent; otherwise the friend list is
                // requested first.
                if (Manager_Facebook.instance.OnInitGetFacebookFriend == true)  // 친구 목록을 진행 중일때다면...
                {
                    Manager_Facebook.instance.Invite();
                }
                else                                                            // 친구 목록을 얻어오는 작업을 하지 않는 상태라면...
                {
                    Manager_Facebook.instance.GetFriends();
                }
            }
            else                                                                // 로그인 되지 않은 상태라면...
            {
                Manager_Facebook.instance.QLogin();                             // 로그인 요청.
            }
        }
    }

    /// <summary>
    /// 보상 슬롯 중 제일 큰 목표치 가져오기.
    /// </summary>
    int GetMaxGoal()
    {
        int Max = 0;
        // Reads tiers from index 0 and stops at the first goal that does not exceed the maximum so
        // far, checking at most 100 tiers; goals 1, 3, 5, 0 give 5.
        for (int i = 0; i < 100; i++)
        {
            InviteRewardSet inviteRewardSet = CVInvite.GetInviteRewardSet(i);
            int Goal = inviteRewardSet.Goal.get();
            if (Max < Goal)
            {
                Max = Goal;
            }
            else
            {
                break;
            }
        }

        return Max;
    }

    void ClosePopup()
    {
        Mng_PopupInLobby.instance.HidePopup();
    }
}

/// <summary>
/// 초대한 친구 정보.
/// </summary>
public class InvitedFriend
{
    public string ID;               // 친구 페이스북 아이디.
    public string Name;             // 이름.
    /// <summary>
    /// A new DateTime() is DateTime.MinValue until it is set.
    /// </summary>
    public System.DateTime EndTime = new System.DateTime();     // 초대가 종료되는 시간.
}
