/*
 * Fills one leaderboard row from a Ranker record. Renew only stores the record, the medal flag and
 * the board type, and clears OnShow. The actual drawing happens in Show, which runs from OnEnable
 * or, for a row marked IsMine, straight from Renew. OnShow keeps Show from drawing the same record
 * twice until the next Renew. Show sets the rank or medal, rank class, score, name, picture, flag,
 * row background, user-info button, score icon for the board type, and rank-change arrow.
 */
using System;
using Debug = UnityEngine.Debug;
using UnityEngine;

public class LIC_Ranker : MonoBehaviour
{
    public PackedSprite PS_Medal;
    public PackedSprite PS_ScoreIcon;
    public PackedSprite PS_RankClass;
    public PackedSprite PS_Image;
    public PackedSprite PS_Flag;
    public UnityText UT_Rank;
    public UnityText UT_Name;
    public UnityText UT_Score;
    public PackedSprite PS_RankArrow;
    public UnityText UT_RankArrow;

    public PackedSprite[] PS_BGs;

    public GameObject Btn_UserInfo;

    /// <summary>
    /// This is set true once Show has drawn the current ranker, and Renew clears it so the next
    /// Show draws again.
    /// </summary>
    bool OnShow = false;
    Ranker ranker = null;

    bool UseMedal = false;
    /// <summary>
    /// The board type from Renew selects the score icon, and any value above 1 hides the user-info
    /// button.
    /// </summary>
    int LeaderBoardType = 0;

    /// <summary>
    /// When set, Renew draws the row immediately instead of leaving it to OnEnable.
    /// </summary>
    public bool IsMine = false;

    public void Renew(Ranker TmpRanker, Rect ClipplingRect, bool TmpUseMedal, bool UseClipplingRect, int TmpLeaderBoardType)
    {
        OnShow = false;
        ranker = TmpRanker;

        UseMedal = TmpUseMedal;

        LeaderBoardType = TmpLeaderBoardType;

        // Other rows are drawn by OnEnable, while IsMine rows are drawn right here.
        if(IsMine)
        {
            Show();
        }

        if (UseClipplingRect)
        {
            Supporter.SetAllChildTextToClipping(this.transform, ClipplingRect);
        }
    }

    void Click_BtnUserInfo()
    {
        // Nothing happens for an empty id or for the player's own id. For any other id, the lobby
        // popup shows that user's info.
        if (!String.IsNullOrEmpty(ranker.T_ID))
        {
            if (String.Equals(GameData.user.UserID.get(), ranker.T_ID))
            {
                return;
            }

            Mng_PopupInLobby.instance.ShowUserInfo(ranker.T_ID);
        }
    }

    void OnEnable()
    {
        Show();
    }

    void Show()
    {
        // There is nothing to draw before Renew has supplied a record.
        if (ranker == null)
        {
            return;
        }

        if (OnShow)
        {
            return;
        }

        OnShow = true;

        int PlayAnimIndex = 0;
        // Rank is zero-based, so rank 0 is shown as "1". A negative rank shows "-".
        if (ranker.Rank >= 0)
        {
            if (PS_Medal != null && UseMedal)
            {
                // With medals enabled, only ranks 0, 1 and 2 get a gold, silver or bronze medal.
                // The rank text is still filled but hidden.
                if (ranker.Rank < 3)
                {
                    PS_Medal.gameObject.SetActive(true);

                    switch (ranker.Rank)
                    {
                        case 0:
                            PlayAnimIndex = (int)eRANK_MEDAL.GOLD;
                            break;
                        case 1:
                            PlayAnimIndex = (int)eRANK_MEDAL.SILVER;
                            break;
                        case 2:
                            PlayAnimIndex = (int)eRANK_MEDAL.BRONZE;
                            break;
                    }

                    PS_Medal.PlayAnim(PlayAnimIndex);

                    if (UT_Rank != null)
                    {
                        UT_Rank.gameObject.SetActive(false);
                        UT_Rank.Text = (ranker.Rank + 1).ToString("N0");
                    }
                }
                else
                {
                    PS_Medal.gameObject.SetActive(false);
                    if (UT_Rank != null)
                    {
                        UT_Rank.gameObject.SetActive(true);
                        UT_Rank.Text = (ranker.Rank + 1).ToString("N0");
                    }
                }
            }
            else
            {
                if (PS_Medal != null)
                {
                    PS_Medal.gameObject.SetActive(false);
                }

                if (UT_Rank != null)
                {
                    UT_Rank.gameObject.SetActive(true);
                    UT_Rank.Text = (ranker.Rank + 1).ToString("N0");
                }
            }
        }
        else
        {
            if (PS_Medal != null)
            {
                PS_Medal.gameObject.SetActive(false);
            }

            if (UT_Rank != null)
            {
                UT_Rank.gameObject.SetActive(true);
                UT_Rank.Text = "-";
            }
        }

        if (PS_RankClass != null)
        {
            RenderingEffect.instance.SetImageRankClass(PS_RankClass, null, ranker.RankClass, (int)ENUM_RANK_CLASS_DISPLAY_TYPE.RANK_CLASS_DISPLAY_TYPE_SMALL);
        }

        // A negative score is shown as "-".
        if (ranker.Score >= 0)
        {
            UT_Score.Text = ranker.Score.ToString("N0");
        }
        else
        {
            UT_Score.Text = "-";
        }

        UT_Name.Text = ranker.Name;

        if (PS_Image != null)
        {
            RenderingEffect.instance.SetUserImage(PS_Image
                                                    , ranker.F_ID
                                                    , ranker.ImageURL
                                                    , ranker.CharacterType
                                                    , 64
                                                    , false);
        }
		if (PS_Flag != null)
		{
			RenderingEffect.instance.SetFlag(PS_Flag
				                                    ,ranker.Country);
		}
        
        PlayAnimIndex = 0;
        // The background animation is MINE for the player's own row and otherwise stays at index
        // 0.
        if (String.Equals(GameData.user.UserID.get(), ranker.T_ID))
        {
            PlayAnimIndex = (int)eRANK_BG.MINE;
        }

        if (Btn_UserInfo != null)
        {
            // The user-info button appears only on other players' rows, and it is hidden on every
            // row when the board type is above 1.
            if (PlayAnimIndex == (int)eRANK_BG.NORMAL)
            {
                Btn_UserInfo.SetActive(true);
            }
            else
            {
                Btn_UserInfo.SetActive(false);
            }

            if (LeaderBoardType > 1)
            {
                Btn_UserInfo.SetActive(false);
            }
        }

        if (PS_BGs != null)
        {
            for (int i = 0; i < PS_BGs.Length; i++)
            {
                PS_BGs[i].PlayAnim(PlayAnimIndex);
            }
        }

        if(PS_ScoreIcon != null)
        {
            PlayAnimIndex = 0;
            // Board types not listed keep index 0, and the range check skips PlayAnim when the
            // sprite lacks the chosen animation.
            switch(LeaderBoardType)
            {
                case (int)eLEADER_BOARD_TYPE.EPISODE:
                case (int)eLEADER_BOARD_TYPE.CUMULATIVE:
                    PlayAnimIndex = (int)eRANK_UI_ICON.ICON_FRAME;
                    break;
                case (int)eLEADER_BOARD_TYPE.WEAPONPART:
                    PlayAnimIndex = (int)eRANK_UI_ICON.ICON_WEAPONPART;
                    break;
                case (int)eLEADER_BOARD_TYPE.TIER:
                    PlayAnimIndex = (int)eRANK_UI_ICON.ICON_DIAMOND;
                    break;
            }

            if(PlayAnimIndex >= 0 && PlayAnimIndex < PS_ScoreIcon.animations.Length)
            {
                PS_ScoreIcon.PlayAnim(PlayAnimIndex);
            }
        }

        if (PS_RankArrow != null && UT_RankArrow != null)
        {
            // An interval of 0 hides both the arrow and its text.
            if (ranker.Interval == 0)
            {
                PS_RankArrow.gameObject.SetActive(false);
                UT_RankArrow.gameObject.SetActive(false);
            }
            else
            {
                PS_RankArrow.gameObject.SetActive(true);
                UT_RankArrow.gameObject.SetActive(true);

                string IntervalString = string.Empty;

                int Interval = ranker.Interval;

                // NEWBE shows an up arrow with "New". A positive value gets an explicit plus, so
                // 12 shows "+12". A negative value keeps its own minus, so -3 shows "-3" with the
                // down arrow.
                if (Interval == (int)eRANK_INTERVAL.NEWBE)
                {
                    PlayAnimIndex = (int)eRANK_ARROW.ARROW_UP;
                    IntervalString = "New";
                }
                else if (Interval > 0)
                {
                    PlayAnimIndex = (int)eRANK_ARROW.ARROW_UP;
                    IntervalString = Mng_Text.CombineString(new string[] { "+", Interval.ToString("N0") });
                }
                else
                {
                    PlayAnimIndex = (int)eRANK_ARROW.ARROW_DOWN;
                    IntervalString = Interval.ToString("N0");
                }

                Color RankArrowTextColor;
                // Up-arrow text is green and down-arrow text is red.
                if (PlayAnimIndex == (int)eRANK_ARROW.ARROW_UP)
                {
                    RankArrowTextColor = Supporter.GetColorFromInteger(38, 145, 51, 255);
                }
                else
                {
                    RankArrowTextColor = Supporter.GetColorFromInteger(214, 34, 34, 255);
                }

                PS_RankArrow.PlayAnim(PlayAnimIndex);
                UT_RankArrow.Text = IntervalString;
                UT_RankArrow.Color = RankArrowTextColor;
            }
        }
    }
} 
