/*
 * Fills one daily quest row with title, description, progress ratio and gold reward, and sets the
 * completion look from a state code.
 */
using UnityEngine;

public class DailyQuestSlot : MonoBehaviour {

	public SpriteText		Lbl_Title;
	public SpriteText		Lbl_Explanation;
	public PackedSprite 	PS_Complete;
	public UIProgressBar	Prg_Quest;
	public SpriteText		Lbl_Reward;
	// 未完成:false, 已完成:true
	public UIButton Btn_GetReward;
	public GameObject GO_Stamp;

	// 重新设置显示
	public void Renew(string Title, string Explanation, float TotalValue, float CurrentValue, int Gold, int State)
	{
		gameObject.SetActive (true);

		Lbl_Title.Text = Title;

		Lbl_Explanation.Text = Explanation;

		// 进度条初始化
		Prg_Quest.Start ();
		// Start runs first so the bar is set up before Value is written. Progress is current over
		// total, so 3 of 4 gives 0.75.
		Prg_Quest.Value = CurrentValue / TotalValue;

		Lbl_Reward.Text = Gold.ToString("N0");

		Btn_GetReward.gameObject.SetActive (false);

		// State 2 means claimed (stamp and frame 1). State 1 means done but unclaimed (reward
		// button shown). Any other value counts as unfinished.
		if (State == 2) {
			// 任务已领取
			GO_Stamp.SetActive (true);
			PS_Complete.PlayAnim (1);
		} else {
			if (State == 1) {
				// 完成
				Btn_GetReward.gameObject.SetActive (true);
			}
			// 未完成
			GO_Stamp.SetActive (false);
			PS_Complete.PlayAnim (0);
		}
	}

	// 隐藏
	public void Hide()
	{
		gameObject.SetActive (false);
	}
}
