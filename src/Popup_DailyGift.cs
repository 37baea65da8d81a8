/*
 * Shows a 20-day daily gift board, marks the claimed days and hands out the next gift. Two saved
 * counters drive it: DailyGiftCount is the number of claimed days, and DailyGiftReward, when above
 * zero, means a claim is pending. While a claim is pending, RenewAll locks input and FixedUpdate
 * waits for a touch to stamp the next slot. GetReward then grants that day's gift, advances the
 * count, clears the pending value, saves and refreshes. The gift table is rebuilt on every call,
 * so gold amounts follow the player's current free-gold stage.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 팝업 : 일일 선물
/// </summary>
public class Popup_DailyGift : Popup_Parent
{
    /// <summary>
    /// Slot i shows day i; slots past the end of the gift table are hidden by RenewSlots.
    /// </summary>
    public DailyGiftSlot[] Slots;   // 슬롯들.
    public UnityText UT_Explanation;    // 설명 텍스트.
    /// <summary>
    /// True while waiting for the touch that stamps the pending day; RenewAll sets it and
    /// FixedUpdate clears it.
    /// </summary>
    bool OnCheckTouch = false;          // 터치 확인.
    bool OnShowed = false;              // 한번이라도 출력됐는지?

    /// <summary>
    /// 출력 리스너.
    /// </summary>
    protected override void ShowListener()
    {
        OnShowed = true;

        RenewAll();
    }

    /// <summary>
    /// 감추기 리스너.
    /// </summary>
    protected override void HideListener()
    {
        if (OnShowed == true)
        {
            OnShowed = false;
        }
    }

    /// <summary>
    /// 모든 정보 갱신.
    /// </summary>
    public void RenewAll()
    {
        Manager_BackGround.instance.ShowBackGroundWithLight(Vector3.zero, 1.0f, BackGroundLayer.Main);

        RenewSlots();

        string TextKey = string.Empty;

        // GetReward sets this value back to 0, so after a claim this branch is skipped and input
        // gets unlocked.
        if (GameData.eventdata.DailyGiftReward.get() > 0)            // 버튼 클릭 이벤트가 실행되어 보상을 아직 못 받은 상태라면...
        {
            OnCheckTouch = true;
            UIManager.instance.LockInput();
            TextKey = "DailyReward_TouchScreen";
        }
        else                                        // 보상을 이미 받은 상태이거나, 더이상 보상이 없는 경우라면...
        {
            OnCheckTouch = false;
            UIManager.instance.UnlockInput();
            // The count is compared with the slot count, not the gift table size: with 20 slots
            // and DailyGiftCount 20, the Full text shows.
            if (GameData.eventdata.DailyGiftCount.get() < Slots.Length)   // 아직도 보상 슬롯이 남아 있다면...
            {
                TextKey = "DailyReward_Normal";
            }
            else
            {
                TextKey = "DailyReward_Full";
            }
        }

        UT_Explanation.Text = Localization.instance.Get(TextKey);   // 텍스트 정보 갱신.
    }

    /// <summary>
    /// 슬롯들 갱신하기.
    /// </summary>
    void RenewSlots()
    {
        List<DailyGiftInfo> dailyGifts = GetListDailyGifts();
        for (int i = 0; i < Slots.Length; i++)
        {
            if (i < dailyGifts.Count)
            {
                Slots[i].gameObject.SetActive(true);

                bool Check = false;

                // Days below the claimed count are checked; for example, DailyGiftCount 3 checks
                // slots 0, 1 and 2.
                if (i < GameData.eventdata.DailyGiftCount.get())     // 해당 슬롯의 일일선물을 획득했다면...
                {
                    Check = true;
                }

                DailyGiftInfo info = dailyGifts[i];
                Slots[i].Renew(info, Check);
            }
            else
            {
                Slots[i].gameObject.SetActive(false);
            }
        }
    }

    void FixedUpdate()
    {
        if (OnCheckTouch == true)
        {
            // Input is locked again on every fixed step while waiting, so anything that unlocks it
            // meanwhile is undone until the touch arrives.
            if (UIManager.instance.blockInput != true)
            {
                UIManager.instance.LockInput();
            }

            bool Check = false;

            if (Input.touchCount > 0)       // 터치 인식.
            {
                Check = true;
            }

            if (Check == true)
            {
                // The count equals the index of the next unclaimed day, so this stamps that slot;
                // past the last slot nothing is stamped, but the wait still ends.
                int Count = GameData.eventdata.DailyGiftCount.get();
                if (Count < Slots.Length)
                {
                    Slots[Count].Stamp();    // 현재 슬롯이름으로 도장찍기.
                }

                OnCheckTouch = false;
            }
        }
    }

    /// <summary>
    /// Claims the day at index DailyGiftCount. The gift is granted only when that index is inside
    /// both the gift table and the slot array, yet the achievement, the count increment and the
    /// pending reset happen in every case.
    /// </summary>
    public void GetReward()
    {
        int Count = GameData.eventdata.DailyGiftCount.get();
        List<DailyGiftInfo> dailyGifts = GetListDailyGifts();

        if (Count < dailyGifts.Count)
        {
            if (Count < Slots.Length)
            {
                DailyGiftInfo info = dailyGifts[Count];

                GameData.GetReward(info.giftType, info.Amount, true);
            }
        }

        if(Manager_Achievement.instance != null)
            Manager_Achievement.instance.AddValue(AchievementType.DailyReward, 1);

        GameData.eventdata.DailyGiftCount.Add(1);
        // Clearing the pending value before RenewAll makes it take the unlocked branch and pick
        // the Normal or Full text.
        GameData.eventdata.DailyGiftReward.set(0);

        GameData.SaveGameData();

        RenewAll();
        UIManager.instance.UnlockInput();
    }

    /// <summary>
    /// 일일 선물 정보 가져오기.
    /// </summary>
    List<DailyGiftInfo> GetListDailyGifts()
    {
        List<DailyGiftInfo> result = new List<DailyGiftInfo>();

        // 1일차.            'DailyDate' 해당 일차.  'GiftType' 보상 종류.    'Amount' 수량.
        int StageGold = CVReward.GetGoldStage(GameData.user.FreeGoldEpisode.get(), GameData.user.FreeGoldStage.get());
        // Days follow a four-day cycle of gold, 1 cash, 5 coins, then an item or box. Gold grows
        // by 25% each cycle and is rounded up: StageGold 101 gives 127 on day 5 and 202 on day 17.
        result.Add(new DailyGiftInfo(0, GiftType.Gold, StageGold));

        // 2일차.
        result.Add(new DailyGiftInfo(1, GiftType.Cash, 1));

        // 3일차.
        result.Add(new DailyGiftInfo(2, GiftType.Coin, 5));

        // 4일차.
        result.Add(new DailyGiftInfo(3, GiftType.Item0, 2));

        // 5일차.
        result.Add(new DailyGiftInfo(4, GiftType.Gold, Mathf.CeilToInt(StageGold * 1.25f)));

        // 6일차.
        result.Add(new DailyGiftInfo(5, GiftType.Cash, 1));

        // 7일차.
        result.Add(new DailyGiftInfo(6, GiftType.Coin, 5));

        // 8일차.
        result.Add(new DailyGiftInfo(7, GiftType.Item1, 2));

        // 9일차.
        result.Add(new DailyGiftInfo(8, GiftType.Gold, Mathf.CeilToInt(StageGold * 1.50f)));

        // 10일차.
        result.Add(new DailyGiftInfo(9, GiftType.Cash, 1));

        // 11일차.
        result.Add(new DailyGiftInfo(10, GiftType.Coin, 5));

        // 12일차.
        result.Add(new DailyGiftInfo(11, GiftType.Box0, 1));

        // 13일차.
        result.Add(new DailyGiftInfo(12, GiftType.Gold, Mathf.CeilToInt(StageGold * 1.75f)));

        // 14일차.
        result.Add(new DailyGiftInfo(13, GiftType.Cash, 1));

        // 15일차.
        result.Add(new DailyGiftInfo(14, GiftType.Coin, 5));

        // 16일차.
        result.Add(new DailyGiftInfo(15, GiftType.Item2, 2));

        // 17일차.
        result.Add(new DailyGiftInfo(16, GiftType.Gold, Mathf.CeilToInt(StageGold * 2.00f)));

        // 18일차.
        result.Add(new DailyGiftInfo(17, GiftType.Cash, 1));

        // 19일차.
        result.Add(new DailyGiftInfo(18, GiftType.Coin, 5));

        // 20일차.
        result.Add(new DailyGiftInfo(19, GiftType.Box1, 1));

        // The table always holds 20 entries, indexed by day from 0.
        return result;
    }
}

/// <summary>
/// 일일선물 리스트용 정보.
/// </summary>
public struct DailyGiftInfo
{
    /// <summary>
    /// Zero-based day index, matching the entry's position in the gift table.
    /// </summary>
    public int Date;                // 일차.
    public GiftType giftType;       // 보상 종류.
    public int Amount;              // 수량.

    public DailyGiftInfo(int D, GiftType T, int A)
    {
        Date = D;
        giftType = T;
        Amount = A;
    }
}
