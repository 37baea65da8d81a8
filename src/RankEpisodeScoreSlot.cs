/*
 * Drives one ranking row for an episode. Init hides the finish marker and shows the plain score
 * text with a default string. ShowScore reverses both and puts the score in the price-style
 * widget, so calling it after Init switches the row to its finished look.
 */
using UnityEngine;

public class RankEpisodeScoreSlot : MonoBehaviour
{
    public GameObject GO_Finish;
    public UnityText UT_Score;
    public UI_Price UI_Price_Score;
    public UnityText UT_EpisodeName;

    public void SetClipplingRect(Rect ClipplingRect)
    {
        // 클리핑 매쓰 설정
        Supporter.SetAllChildTextToClipping(this.transform, ClipplingRect);
    }

    /// <summary>미션에 대한 초기화</summary>
    public void Init(string strDefault)
    {
        GO_Finish.SetActive(false); // 일단 완료라인을 막고 시작
        // Either score widget may be unset. Each one is null-checked, so a row prefab can carry
        // only one of them.
        if (this.UT_Score != null)
        { // 일반 타입
            UT_Score.gameObject.SetActive(true);

            UT_Score.Text = strDefault;
        }
        if (this.UI_Price_Score != null)
        { // 갈드밌는 중요한 수치를 보여줄때 사용
            this.UI_Price_Score.gameObject.SetActive(false);
        }
    }

    public void ShowScore(string strScore)
    {
        GO_Finish.SetActive(true);
        if (this.UT_Score != null)
        { // 일반 타입
            UT_Score.gameObject.SetActive(false);
        }
        if (this.UI_Price_Score != null)
        { // 갈드밌는 중요한 수치를 보여줄때 사용
            UI_Price_Score.gameObject.SetActive(true);

            this.UI_Price_Score.Text = strScore;
        }
    }

    public void SetEpisodeName(string strEpisodeName)
    {
        if(this.UT_EpisodeName != null)
        {
            this.UT_EpisodeName.Text = strEpisodeName;
        }
    }
}
