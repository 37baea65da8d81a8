/*
 * Drives one episode tile in a ranking list. Init labels the tile and picks a small background
 * image from the stage the player would play next. Locked and ShowScore switch the tile between
 * its locked look (background animation 0, score hidden) and its open look (animation 1, score
 * shown). Selected and Unselected only toggle the highlight object.
 */
using System;
using Debug = UnityEngine.Debug;
using UnityEngine;

public class LIC_RankEpisode : MonoBehaviour
{
	public SInt EpisodeIndex;
	public PackedSprite[] PS_BG;
	public UnityText UT_Episode;
	public UI_Price UI_Price_Score;
	public UnityText UT_Score;
	public GameObject PS_Locked;
	public GameObject PS_Selected;
	public PackedSprite PS_BackGroundSmall;

	public void Init(int TmpEpisodeIndex, Rect ClipplingRect)
	{
		EpisodeIndex.set(TmpEpisodeIndex);
		UT_Episode.Text = Localization.instance.Get(Mng_Text.CombineString(new string[]{"EpisodeIndex", TmpEpisodeIndex.ToString()}));

		// PlayIndex starts at -1, so an episode with no saved data ends up at 0 after the
		// increment below.
		int PlayIndex = -1;
		int ListIndex = GameData.GetIndexOfRankEpisode(TmpEpisodeIndex);
		if (ListIndex >= 0)
		{
			RankEpisodeData data = GameData.rankepisodedatas[ListIndex];
			PlayIndex = data.PlayIndex.get();
		}

		// The next play index is the saved one plus one, wrapping after 4. A saved 2 gives 3,
		// while a saved 4 gives 5, which wraps to 0.
		PlayIndex++;
		if (PlayIndex >= 5)
		{
			PlayIndex = 0;
		}

		// The stage from that play index picks the map, and the map picks the small background
		// image.
		int StageIndex = CVRankEpisode.GetStageInEpisode(TmpEpisodeIndex, PlayIndex);
		int MapIndex = CVStage.GetMapIndexInMission(TmpEpisodeIndex, StageIndex);

		PS_BackGroundSmall.gameObject.SetActive(true);
		RenderingEffect.instance.SetImageMiniBG(PS_BackGroundSmall, TmpEpisodeIndex, MapIndex);

		Supporter.SetAllChildTextToClipping(this.transform, ClipplingRect);
	}

	public void Locked()
	{
		PS_Locked.SetActive(true);
		for (int i = 0; i < PS_BG.Length; i++)
		{
			PS_BG[i].PlayAnim(0);
		}

        if(PS_BackGroundSmall != null)
        {
            PS_BackGroundSmall.gameObject.SetActive(false);
        }

        UT_Score.gameObject.SetActive(false);
        UI_Price_Score.gameObject.SetActive(false);
    }

    public void ShowScore(string strScore)
    {
        PS_Locked.SetActive(false);
        for (int i = 0; i < PS_BG.Length; i++)
        {
            PS_BG[i].PlayAnim(1);
        }

        if(PS_BackGroundSmall != null)
        {
            PS_BackGroundSmall.gameObject.SetActive(true);
        }


        // A score of "-" is shown as plain text, and any other string goes into the price-style
        // widget. Only one of the two is left active.
        if (String.Equals(strScore, "-"))
        {
            UT_Score.gameObject.SetActive(true);
            UI_Price_Score.gameObject.SetActive(false);

            UT_Score.Text = strScore;
        }
        else
        {
            UI_Price_Score.gameObject.SetActive(true);
            UT_Score.gameObject.SetActive(false);

            UI_Price_Score.Text = strScore;
        }
    }

    public void Selected()
    {
        PS_Selected.SetActive(true);
    }

    public void Unselected()
    {
        PS_Selected.SetActive(false);
    }

}
