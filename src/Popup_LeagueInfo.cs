/*
 * Shows league information on two pages chosen by radio buttons: page 0 lists rank classes and
 * page 1 shows league rewards. PageIndex remembers the page between showings. Selecting a button
 * stores its index and calls RenewAll, which dispatches to that page's show method. The rank class
 * list is built once, on the first display of page 0. Later showings only renew each row and
 * scroll so the row holding the player's rank class is in view.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup_LeagueInfo : Popup_Parent
{
    public UIRadioBtn[] RBtns;  // 페이지 갈아끼우기용 버튼.
    public GameObject UI_RankClassInfo;   // 랭크 점수에 따른 등급 정보.
    public GameObject UI_LeagueRewardInfo;    // 리그 보상 정보.

    /// <summary>
    /// Kept across hides; Init sets it back to page 0.
    /// </summary>
    public SInt PageIndex;      // 출력 중인 페이지 인덱스.

    public UIScrollList scrollList_RankClass;    // 랭크 등급 목록.
    public LIC_RankClassInfo Prefab_LIC_RankClassInfo;      // 랭크 등급 정보.
    public List<LIC_RankClassInfo> listLIC = new List<LIC_RankClassInfo>();    // 관리 목록.

    protected override void ShowListener()
    {
        scrollList_RankClass.ScrollPosition = 0.0f;

        // When the remembered page's button is already on, the code calls RenewAll itself;
        // otherwise it relies on the change delegate registered in Awake to refresh.
        if (PageIndex.get() >= 0 && PageIndex.get() < RBtns.Length)
        {
            bool OnUpdate = false;
            if (RBtns[PageIndex.get()].Value == true)
            {
                OnUpdate = true;
            }

            RBtns[PageIndex.get()].Value = true;

            if (OnUpdate == true)
            {
                RenewAll();
            }
        }
    }

    protected override void HideListener()
    {
    }

    void Awake()
    {
        for (int i = 0; i < RBtns.Length; i++)
        {
            RBtns[i].AddValueChangedDelegate(SlotValueChangedDelegate);
        }
    }

    void SlotValueChangedDelegate(IUIObject obj)
    {
        for (int i = 0; i < RBtns.Length; i++)
        {
            if (obj.gameObject == RBtns[i].gameObject)
            {
                // Only a button turning on changes the page; a button turning off is ignored.
                if (RBtns[i].Value == true)
                {
                    PageIndex.set( i);
                    RenewAll();
                }
                break;
            }
        }
    }

    /// <summary>
    /// 초기화.
    /// </summary>
    public void Init()
    {
        PageIndex.set(0);
    }

    /// <summary>
    /// 모두 갱신.
    /// </summary>
    void RenewAll()
    {
        switch (PageIndex.get())
        {
            case 0:    // 랭크 점수 등급별 정보.
                ShowRankClassInfo();
                break;

            case 1:     // 리그 보상 단계별 정보.
                ShowLeagueRewardInfo();
                break;
        }
    }

    /// <summary>
    /// 랭크 점수 등급별 정보.
    /// </summary>
    void ShowRankClassInfo()
    {
        PageIndex.set(0);

        UI_RankClassInfo.SetActive(true);
        UI_LeagueRewardInfo.SetActive(false);

        // Rows are created only while listLIC is empty, so the list is built once per popup
        // instance.
        if (listLIC.Count <= 0)     // 목록이 비어있다면...
        {
            Prefab_LIC_RankClassInfo.gameObject.SetActive(true);
            Rect clippingRect = Supporter.GetClipplingRect(scrollList_RankClass);
            scrollList_RankClass.positionItemsImmediately = true;

            int MaxClass = 25;

            // Rows are added from class 24 down to 0, so list index 0 holds the row initialised
            // with 24.
            for (int i = MaxClass - 1; i >= 0; i--)
            {
                LIC_RankClassInfo LIC = (LIC_RankClassInfo)Instantiate(Prefab_LIC_RankClassInfo, CVPlay.GetPositionOfPoolingObjects(), Quaternion.identity);
                if (LIC != null)
                {
                    LIC.Init(i, clippingRect);

                    UIListItemContainer container = LIC.GetComponent<UIListItemContainer>();
                    if (container != null)
                    {
                        container.MakeChild(container.gameObject);
                        container.Data = i;
                        scrollList_RankClass.AddItem(container);
                        listLIC.Add(LIC);
                    }
                }
            }

            scrollList_RankClass.UpdateCamera();
            scrollList_RankClass.repositionOnEnable = false;
            scrollList_RankClass.SetSelectedItem(0);

            Prefab_LIC_RankClassInfo.gameObject.SetActive(false);
        }

        int PlayerRankClass = GameData.user.RankClass.get();
        int PlayerLeagueIndex = -1;
        for (int i = 0; i < listLIC.Count; i++)
        {
            listLIC[i].Renew();

            // List index i covers rank classes i*3 to i*3+2; for example, RankClass 7 gives index
            // 2.
            int StartRank = (i * 3);
            if (StartRank <= PlayerRankClass && PlayerRankClass < (StartRank + 3))     // 포함된 구간이라면...
            {
                PlayerLeagueIndex = i;
            }
        }

        // 스크롤바 조정.
        if (PlayerLeagueIndex >= 0)
        {
            // With 25 rows, index 2 gives an offset of 2/24 and a scroll position of about 0.92. A
            // rank class outside every range leaves the scroll where it was.
            float Offset = (float)PlayerLeagueIndex / (listLIC.Count - 1);
            scrollList_RankClass.ScrollPosition = 1 - Offset;
        }
    }

    /// <summary>
    /// 리그 보상 정보.
    /// </summary>
    void ShowLeagueRewardInfo()
    {
        // The reward page only toggles the two panels; it has no rows to build.
        PageIndex.set(1);

        UI_RankClassInfo.SetActive(false);
        UI_LeagueRewardInfo.SetActive(true);
    }
}
