/*
 * Shows the story, boss preview and profile tutorial for the episode chosen through SelectEpisode,
 * which sets the index that the next showing reads. Each showing scrolls to the top, sizes the
 * story backing to the text and repositions the list; each hiding clears the preview and the text.
 */
using UnityEngine;

public class Popup_BossInfo : Popup_Parent
{
    public PreviewBoss previewInBossStory;
    public UnityText UT_BossStory;
    public PackedSprite PS_BlockStory;
    public UIScrollList scrollList;

    /// <summary>
    /// Episode whose boss and story are shown; only SelectEpisode writes it.
    /// </summary>
    private SInt CurrentEpisodeIndex;



    protected override void ShowListener()
    {
        RenewAll();
    }
    protected override void HideListener()
    {
        previewInBossStory.RemoveAll();
        UT_BossStory.Text = string.Empty;
    }
    public void SelectEpisode(int EpisodeIndex)
    {
        CurrentEpisodeIndex.Set(EpisodeIndex);
    }
    private void RenewAll()
    {
        // 제일 윗쪽으로 ScrollList squeezed

        scrollList.ScrollPosition = 0f;


        if (UT_BossStory != null && UT_BossStory.unityText != null)
        {
            // 이야기꺼리
            {
                UT_BossStory.unityText.SetClipRect(Supporter.GetClipplingRect(scrollList), true);

                previewInBossStory.ResetChildVariables();
                // The second argument is true when the lobby's stage info says this episode cannot
                // be played.
                previewInBossStory.CreateBoss(CurrentEpisodeIndex.Get(),
                    !Mng_PopupInLobby.instance.popupStageInfo.CanPlayThisEpisode);

                UT_BossStory.Text = Localization.instance.Get(
                                    Mng_Text.CombineString(new string[] { "BossStory", CurrentEpisodeIndex.Get().ToString() }));

                // The backing block takes the text's preferred height so the scroll list's extent
                // follows the story length; RepositionItems below then lays it out.
                PS_BlockStory.SetSize(1f, UT_BossStory.unityText.preferredHeight);
            }
        }


        scrollList.RepositionItems();





        //  튜토리얼
        if (Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.BossProfile, 1))
        {
            // Tutorial step 1 enlarges the preview and points at the back button; if the
            // BossProfile counter is 0 or below, it also clears the tutorial, adds a completion
            // achievement and saves.
            previewInBossStory.SetChildSize(2.2f);

            // 튜토리얼 강제 미션을 출력한다.
            TutoArrowForTouch TAFT = Mng_MessageBox.instance.GetTutoArrowForTouch();
            if (TAFT != null)
            {
                ArrowData A = new ArrowData(Mng_MainUI.instance.Btn_Back.transform.position,
                                            135f, Mng_MainUI.instance.Btn_Back, null);
                TAFT.AddArrowData(A);
                TAFT.Show();


                DialogueInPlay DIP = Manager_Tutorial_Main.instance.GetDialogueInPlay(false);
                DIP.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader,
                                           Localization.instance.Get("Tuto_BossProfile1"),
                                           new Vector2(0.35f, 0.175f), true, true));
                DIP.Show();
            }


            if (GameData.tutorial.BossProfile.Get() <= 0)
            {
                GameData.tutorial.ClearTutorial(TutorialType.BossProfile);
                if(Manager_Achievement.instance!=null)
                Manager_Achievement.instance.AddValue(AchievementType.CompleteTutorial, 1, false, true);
                GameData.SaveGameData();
            }
        }
    }
}
