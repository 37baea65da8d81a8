/*
 * Renders one achievement entry in a list. Renew resets the clear and reward markers, stores the
 * achievement index and current value, and picks the badge frame by category. Selected and
 * Unselected switch the highlight and background frame. A click asks the lobby achievement popup
 * to go to the stored index.
 */
using UnityEngine;

public class AchievementSlot : MonoBehaviour {
	// Achievement按钮, Resources->Prefabs->UI->Achievement
	public UIButton Btn_BG;
	// Achievement背景框
	public PackedSprite 	PS_BG;
	// Achievement种类的图片
	public PackedSprite		PS_Icon;

    public GameObject GO_Clear;

    public GameObject GO_GetReward;

    public GameObject GO_Selected;

	// 成就 index
	public SInt	achievementIndex;
	// 当前的值，小于0还有特殊值
	public SInt CurValue;


	public void Renew(AchievementInfo TmpAchievementState, int TmpCurValue)
	{
		// CurValue is stored first because Unselected reads it later. The values -1 and -2 are the
		// special states handled below; any other value leaves both markers hidden.
		CurValue.set(TmpCurValue);

		PS_Icon.gameObject.SetActive(true);
        GO_Clear.SetActive(false);
        GO_GetReward.SetActive(false);

		achievementIndex.set((int)TmpAchievementState.achievementType);

        // 已经达成的成就隐藏图标并显示完成标记
        if(CurValue.get() == -1)
        {
            PS_Icon.gameObject.SetActive(false);
            GO_Clear.SetActive(true);
        }
        // 领取完毕达成效果
        else if (CurValue.get() == -2)
        {
            GO_GetReward.SetActive(true);
        }


        // 根据成就种类选择badge的图片
        int iconAniIndex = TmpAchievementState.GetAnimIndexAchievementCategory();
        // The category index is checked against the sprite's animation list, so an out-of-range
        // category keeps the current frame instead of failing.
        if (iconAniIndex >= 0 && iconAniIndex < PS_Icon.animations.Length)
        {
		    PS_Icon.PlayAnim(iconAniIndex);
        }
	}

    public void Selected()
    {
        GO_Selected.SetActive(true);
        PS_BG.PlayAnim(1);
    }

    public void Unselected()
    {
        GO_Selected.SetActive(false);
        // A cleared achievement (value -1) keeps background frame 1 when deselected, which is the
        // same as the selected look; every other value returns to frame 0.
        if (CurValue.get() == -1)
            PS_BG.PlayAnim(1);
        else
            PS_BG.PlayAnim(0);
    }

    //! 成就合册按钮单击回调
    public void Click_BtnBG()
	{
		Mng_PopupInLobby.instance.popupAchievement.GoToTarget(achievementIndex.get());
	}

	// 隐藏
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
