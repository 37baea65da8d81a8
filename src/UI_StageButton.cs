/*
 * Drives one stage button: its type and state artwork, star sprite, index label, selection
 * highlight, bullet-mark sprites, and a panel for another user in that stage. Renew stores
 * episode, stage, type and stars, places the bullet marks and then calls RenewStageState.
 * RenewStageState picks sprite frames and decides whether the marks and the lock are shown, based
 * on the state. GetBulletMarkPos derives which marks appear, their order and their positions only
 * from the stage's enemy level, so a stage with the same level always draws the same marks.
 * ShowUserInfo and Click_BtnUser share TmpUserInStage and the same reward check.
 */
using UnityEngine;

/// <summary>
/// Pairs an index into PS_BulletMarks with a local position; SetPosition halves Z so the three
/// marks get z 0, -0.5 and -1.
/// </summary>
public struct BulletMarkPos
{
	public int Index;
	public Vector3 Position;

	public BulletMarkPos(int I)
	{
		Index = I;
		Position = Vector3.zero;
	}

	public void SetPosition(float X, float Y, float Z)
	{
		Position.x = X;
		Position.y = Y;
		Position.z = Z * 0.5f;
	}
}

public class UI_StageButton : MonoBehaviour
{
	public GameObject UI;
	public UnityText UT_StageIndex;
	public PackedSprite PS_Stage;
	public PackedSprite PS_Selected;
	public PackedSprite PS_StarCount;
	public GameObject GO_Locked;

	public UIButton Btn_Stage;

	public PackedSprite[] PS_BulletMarks;

	SInt EpisodeIndex;
	SInt StageIndex;
	SInt StageType;
	SInt StarCount;

	public UI_StageButton()
	{
		
	}

	/// <summary>
	/// Passes the clip rect to Supporter for the child texts under this button.
	/// </summary>
	public void Init(Rect ClipplingRect)
	{
		Supporter.SetAllChildTextToClipping(transform, ClipplingRect);
	}

	public void Renew(int StageState, int TmpEpisodeIndex, int TmpStageIndex, int TmpStarCount, int TmpStageType, int Order)
	{
		EpisodeIndex.set(TmpEpisodeIndex);
		StageIndex.set(TmpStageIndex);
		StageType.set(TmpStageType);
		StarCount.set(TmpStarCount);

		GO_Locked.SetActive(false);

		// Here each chosen mark gets its animation frame from the stage type and its position, and
		// then all marks are hidden; RenewStageState decides which ones to show.
		if (PS_BulletMarks != null)
		{
			BulletMarkPos[] TmpBulletMarkPos = GetBulletMarkPos();
			if (TmpBulletMarkPos != null)
			{
				for (int i = 0; i < TmpBulletMarkPos.Length; i++)
				{
					int TmpIndex = TmpBulletMarkPos[i].Index;

					if (TmpIndex >= 0 && TmpIndex < PS_BulletMarks.Length)
					{
						PS_BulletMarks[TmpIndex].PlayAnim(StageType.get());
						PS_BulletMarks[TmpIndex].transform.localPosition = TmpBulletMarkPos[i].Position;
					}
				}
			}

			for (int i = 0; i < PS_BulletMarks.Length; i++) PS_BulletMarks[i].gameObject.SetActive(false);
		}

		// Only type 0 shows a number, and it is 1-based, so stage index 4 shows 5.
		if (TmpStageType == 0)
		{
			UT_StageIndex.gameObject.SetActive(true);
			UT_StageIndex.Text = (TmpStageIndex + 1).ToString();
		}
		else
		{
			UT_StageIndex.gameObject.SetActive(false);
			UT_StageIndex.Text = string.Empty;
		}
		
		RenewStageState(StageState);
	}

	/// <summary>
	/// States 1 and 2 use the even frame for the type (0, 2, 4, 6) and the real star count; any
	/// other state uses the odd frame and star frame 4. A type outside 0 to 3 leaves PS_Stage on
	/// its current frame.
	/// </summary>
	public void RenewStageState(int StageState)
	{
		if (StageState == 1 || StageState == 2)
		{
			switch (StageType.get())
			{
			case 0:		PS_Stage.PlayAnim(0);	break;
			case 1:		PS_Stage.PlayAnim(2);	break;
			case 2:		PS_Stage.PlayAnim(4);	break;
			case 3:		PS_Stage.PlayAnim(6);	break;
			}

			PS_StarCount.PlayAnim(StarCount.get());
		}
		else
		{
			switch (StageType.get())
			{
			case 0:		PS_Stage.PlayAnim(1);	break;
			case 1:		PS_Stage.PlayAnim(3);	break;
			case 2:		PS_Stage.PlayAnim(5);	break;
			case 3:		PS_Stage.PlayAnim(7);	break;
			}

			PS_StarCount.PlayAnim(4);
		}

		if (PS_BulletMarks != null)
		{
			for (int i = 0; i < PS_BulletMarks.Length; i++) PS_BulletMarks[i].gameObject.SetActive(false);

			// Marks appear only in state 2, for the same three indexes that GetBulletMarkPos
			// returns.
			if (StageState == 2)
			{
				BulletMarkPos[] TmpBulletMarkPos = GetBulletMarkPos();

				if (TmpBulletMarkPos != null)
				{
					for (int i = 0; i < TmpBulletMarkPos.Length; i++)
					{
						int TmpIndex = TmpBulletMarkPos[i].Index;

						if (TmpIndex >= 0 && TmpIndex < PS_BulletMarks.Length)
						{
							PS_BulletMarks[TmpIndex].gameObject.SetActive(true);
						}
					}
				}
			}
		}

		// Outside state 2, the lock shows only if the stage needs league plays and the recorded
		// league play count is below that number; a requirement of 0 or less never locks.
		if (StageState == 2)
		{
			GO_Locked.SetActive(false);
		}
		else
		{
			int TmpLeaguePlayCount = CVStage.GetLeaguePlayCountPlayStage(EpisodeIndex.get(), StageIndex.get());

			if (TmpLeaguePlayCount > 0)
			{
				if ((long)GameData.record.PlayCount_League.get() >= TmpLeaguePlayCount)
				{
					GO_Locked.SetActive(false);
				}
				else
				{
					GO_Locked.SetActive(true);
				}
			}
			else
			{
				GO_Locked.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Types 1 to 3 lift the highlight by 5 on Y. Frames follow the same even/odd scheme as
	/// PS_Stage, with even frames when the stage can be played.
	/// </summary>
	public void Selected(bool CanPlay)
	{
		float TmpY = 0f;

		switch (StageType.get())
		{
		case 1:		TmpY = 5f;	break;
		case 2:		TmpY = 5f;	break;
		case 3:		TmpY = 5f;	break;
		}

		PS_Selected.transform.localPosition = new Vector3(0f, TmpY, PS_Selected.transform.localPosition.z);
		PS_Selected.gameObject.SetActive(true);

		if (CanPlay)
		{
			switch (StageType.get())
			{
			case 0:		PS_Selected.PlayAnim(0);	break;
			case 1:		PS_Selected.PlayAnim(2);	break;
			case 2:		PS_Selected.PlayAnim(4);	break;
			case 3:		PS_Selected.PlayAnim(6);	break;
			}
		}
		else
		{
			switch (StageType.get())
			{
			case 0:		PS_Selected.PlayAnim(1);	break;
			case 1:		PS_Selected.PlayAnim(3);	break;
			case 2:		PS_Selected.PlayAnim(5);	break;
			case 3:		PS_Selected.PlayAnim(7);	break;
			}
		}
	}

	public void UnSelected()
	{
		PS_Selected.gameObject.SetActive(false);
	}

	/// <summary>
	/// Sets white with the given alpha, so any earlier tint on these sprites is replaced.
	/// </summary>
	public void SetAlpha(float TmpAlpha)
	{
		Color TmpColor = new Color(1f, 1f, 1f, TmpAlpha);

		UT_StageIndex.Color = TmpColor;
		PS_Stage.Color = TmpColor;
		PS_Selected.Color = TmpColor;
		PS_StarCount.Color = TmpColor;

		UT_StageIndex.Color = TmpColor;

		if (PS_BulletMarks != null)
		{
			for (int i = 0; i < PS_BulletMarks.Length; i++)
			{
				PS_BulletMarks[i].Color = TmpColor;
			}
		}
	}
	

	/// <summary>
	/// A tap on a stage other than the popup's current one moves the popup there with GoToTarget
	/// and 0.5; a tap on the current stage selects it.
	/// </summary>
	void Click_BtnSensor()
	{
		if (Mng_PopupInLobby.instance.popupStageInfo.CurrentStageIndex.get() != StageIndex.get())
		{
			Mng_PopupInLobby.instance.popupStageInfo.GoToTarget(StageIndex.get(), 0.5f);
		}
		else
		{
			Mng_PopupInLobby.instance.popupStageInfo.SelectStage(StageIndex.get(), true);
		}
	}

	
	public void InitBulletMarks(int TmpEpisodeIndex, int TmpStageIndex)
	{
	}

	public BulletMarkPos[] GetBulletMarkPos()
	{
		int TmpStageLevel = CVEnemiesAbilities.GetEnemyLevel(EpisodeIndex.get(), StageIndex.get());

		int BulletMarkCount = 3;
		int PlayStageLevelMod = 4;
		
		// level % 4 chooses which three of the four sprites are used, leaving out 3, 2, 1 or 0
		// respectively; level 5 gives 1, so the indexes are 0, 1 and 3.
		int TmpMod = TmpStageLevel % PlayStageLevelMod;
		
		int[] Index = new int[BulletMarkCount];

		switch (TmpMod)
		{
		case 0:		Index[0] = 0;		Index[1] = 1;		Index[2] = 2;	break;
		case 1:		Index[0] = 0;		Index[1] = 1;		Index[2] = 3;	break;
		case 2:		Index[0] = 0;		Index[1] = 2;		Index[2] = 3;	break;
		case 3:		Index[0] = 1;		Index[1] = 2;		Index[2] = 3;	break;
		}

		BulletMarkPos[] TmpMarkPos = new BulletMarkPos[BulletMarkCount];

		int PosChangeMod = PlayStageLevelMod * 6;
		
		// (level % 24) / 4 gives 0 to 5, one of the six orders of those three indexes; level 5
		// gives 1, so the order is 0, 3, 1.
		TmpMod = TmpStageLevel % PosChangeMod / PlayStageLevelMod;
		
		switch (TmpMod)
		{
		case 0:		TmpMarkPos[0] = new BulletMarkPos(Index[0]);	TmpMarkPos[1] = new BulletMarkPos(Index[1]);	TmpMarkPos[2] = new BulletMarkPos(Index[2]);	break;
		case 1:		TmpMarkPos[0] = new BulletMarkPos(Index[0]);	TmpMarkPos[1] = new BulletMarkPos(Index[2]);	TmpMarkPos[2] = new BulletMarkPos(Index[1]);	break;
		case 2:		TmpMarkPos[0] = new BulletMarkPos(Index[1]);	TmpMarkPos[1] = new BulletMarkPos(Index[0]);	TmpMarkPos[2] = new BulletMarkPos(Index[2]);	break;
		case 3:		TmpMarkPos[0] = new BulletMarkPos(Index[1]);	TmpMarkPos[1] = new BulletMarkPos(Index[2]);	TmpMarkPos[2] = new BulletMarkPos(Index[0]);	break;
		case 4:		TmpMarkPos[0] = new BulletMarkPos(Index[2]);	TmpMarkPos[1] = new BulletMarkPos(Index[1]);	TmpMarkPos[2] = new BulletMarkPos(Index[0]);	break;
		case 5:		TmpMarkPos[0] = new BulletMarkPos(Index[2]);	TmpMarkPos[1] = new BulletMarkPos(Index[0]);	TmpMarkPos[2] = new BulletMarkPos(Index[1]);	break;
		}

		float[] TmpAngle = { 15f, 25f, 35f };
		
		// Marks sit 120 degrees apart from a start that depends on the level, and each is nudged
		// by its own angle times the level, mod 120. The multiply happens before the modulo. For
		// level 5 this gives 50+75=125, 170+5=175 and 290+55=345 degrees.
		float PosOffset = TmpStageLevel * 10 % 120;
		
		for (int i = 0; i < TmpMarkPos.Length; i++)
		{
			float FinalAngle = PosOffset + 120 * i;
			float Temp = FinalAngle + TmpAngle[i] * TmpStageLevel % 120f;
			
			float TmpXPos = Mathf.Cos(Temp / 180f * Mathf.PI);
			float TmpYPos = Mathf.Sin(Temp / 180f * Mathf.PI);

			// Each mark gets a point on the unit circle; z becomes 0, -0.5 and -1.
			TmpMarkPos[i].SetPosition(TmpXPos, TmpYPos, -i);
		}

		// Scales the circle into an ellipse that is flatter where y is at least 0.5 before
		// scaling. Type 0 uses x 22.5 and y 20, other types x 25 and y 12, and both use y 30 below
		// that line. For level 5, type 0, at 125 degrees: x is -0.574*22.5, about -12.9, and y is
		// 0.819*20, about 16.4.
		if (StageType.get() == 0)
		{
			for (int i = 0; i < TmpMarkPos.Length; i++)
			{
				TmpMarkPos[i].Position.x *= 22.5f;

				if (TmpMarkPos[i].Position.y >= 0.5f)
				{
					TmpMarkPos[i].Position.y *= 20f;
				}
				else
				{
					TmpMarkPos[i].Position.y *= 30f;
				}
			}
		}
		else
		{
			for (int i = 0; i < TmpMarkPos.Length; i++)
			{
				TmpMarkPos[i].Position.x *= 25f;
				
				if (TmpMarkPos[i].Position.y >= 0.5f)
				{
					TmpMarkPos[i].Position.y *= 12f;
				}
				else
				{
					TmpMarkPos[i].Position.y *= 30f;
				}
			}
		}

		return TmpMarkPos;
	}

	public GameObject UI_UserInfo;
	public PackedSprite PS_Image;
	public PackedSprite PS_Flag;
	public PackedSprite[] PS_BG;

	public GameObject UI_GetCash;

	UserInStage TmpUserInStage;

	/// <summary>
	/// Clearing TmpUserInStage makes Click_BtnUser return without doing anything.
	/// </summary>
	public void HideUserInfo()
	{
		TmpUserInStage = null;
		UI_UserInfo.SetActive(false);
	}

	public void ShowUserInfo(UserInStage userinstage)
	{
		TmpUserInStage = userinstage;

		UI_UserInfo.SetActive(true);

		// An empty, "-" or "none" country hides the flag and centers the portrait; otherwise the
		// portrait sits at -19 and the flag at 19. The PS_BG frame, 1 or 0, follows the same
		// split.
		if (string.IsNullOrEmpty(userinstage.country) || string.Equals(userinstage.country, "-") || string.Equals(userinstage.country, "none"))
		{
			PS_Flag.gameObject.SetActive(false);
			
			Vector3 TmpLocalPos = PS_Image.transform.localPosition;
			TmpLocalPos.x = 0f;
			PS_Image.transform.localPosition = TmpLocalPos;
			
			for (int i = 0; i < PS_BG.Length; i++)
			{
				PS_BG[i].PlayAnim(1);
			}
		}
		else
		{
			PS_Flag.gameObject.SetActive(true);
			
			Vector3 TmpLocalPos = PS_Image.transform.localPosition;
			TmpLocalPos.x = -19f;
			PS_Image.transform.localPosition = TmpLocalPos;
			
			TmpLocalPos = PS_Flag.transform.localPosition;
			TmpLocalPos.x = 19f;
			PS_Flag.transform.localPosition = TmpLocalPos;

			for (int i = 0; i < PS_BG.Length; i++)
			{
				PS_BG[i].PlayAnim(0);
			}
		}

		if (PS_Image != null)
		{
			RenderingEffect.instance.SetUserImage
			(
				PS_Image,
				userinstage.faceID,
				"-",
				userinstage.characterIndex,
				32,
				false
			);
		}
		
		if (PS_Flag != null)
		{
			RenderingEffect.instance.SetFlag(PS_Flag, userinstage.country);
		}

		UI_GetCash.SetActive(false);
		// The cash badge shows only when a reward is pending and that user's episode and stage lie
		// strictly before the player's next episode and stage. Episode 2, stage 9 against next 3/0
		// qualifies; 3/0 against 3/0 does not.
		if (userinstage.CanGetReward.get() > 0)
		{
			bool TmpActive = false;

			if (TmpUserInStage.episode < GameData.user.NextEpisode.get())
			{
				TmpActive = true;
			}
			else if (TmpUserInStage.episode == GameData.user.NextEpisode.get())
			{
				if (TmpUserInStage.stage < GameData.user.NextStage.get())
				{
					TmpActive = true;
				}
			}

			if (TmpActive)
			{
				UI_GetCash.SetActive(true);
			}
		}
	}

	public void Click_BtnUser()
	{
		if (TmpUserInStage == null) return;

		// Repeats ShowUserInfo's reward check against the current GameData, so progress made since
		// the panel was shown counts.
		bool TmpActive = false;
		
		if (TmpUserInStage.CanGetReward.get() > 0)
		{
			if (TmpUserInStage.episode < GameData.user.NextEpisode.get())
			{
				TmpActive = true;
			}
			else if (TmpUserInStage.episode == GameData.user.NextEpisode.get())
			{
				if (TmpUserInStage.stage < GameData.user.NextStage.get())
				{
					TmpActive = true;
				}
			}
		}

		if (TmpActive)
		{
			// The flag is cleared and saved before the cash is granted, so a second tap finds no
			// pending reward and opens the info box instead.
			TmpUserInStage.CanGetReward.set(0);
			UI_GetCash.SetActive(false);
			
			CVUserInStage.Save(TmpUserInStage);

			GameData.GetReward(GiftType.Cash, 2, true);
			GameData.SaveGameData();
		}
		else
		{
			Mng_MessageBox.instance.UserInfo(TmpUserInStage);
		}
	}
}
