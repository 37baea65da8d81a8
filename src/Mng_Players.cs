/*
 * Sets up and tracks per-match player state and the player HUD, using settings read from
 * Mng_Scenes.instance.playData. InitUI must run first: it rebuilds playerDatas for the given
 * player count, fills each player's name, portrait, rune slots and league badge, and chooses which
 * score panel is shown. Hit, kill and score events then go into the matching PlayerData counters,
 * and most of these methods quietly ignore out-of-range player indices. Score changes refresh
 * player 0's score text through RenewUI. RenewPrgHealth moves the main health bar and arms a
 * trailing sub bar, which FixedUpdate then eases down.
 */
using UnityEngine;
using System;

public class Mng_Players : MonoBehaviour
{
	private static Mng_Players s_Instance = null;
	/// <summary>
	/// Looks the manager up with FindObjectOfType on first access and caches it. Unity's null check
	/// also starts a new lookup after the cached object is destroyed. The result is null when the
	/// scene has none.
	/// </summary>
	public static Mng_Players instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(Mng_Players)) as Mng_Players;
			}

			return s_Instance;
		}
	}

	public GameObject UI_OtherPlayer;
	public PlayerUI[] playerUI;
    public Transform PlayersParent;
    public Player[] players;
    public PlayerData[] playerDatas;
	public GameObject UI_Score;
	public UnityText UT_Score;
	public UI_Price UI_Price_Score;
    /// <summary>
    /// Starts at 0 and is only advanced by GetTargetPlayerIndex.
    /// </summary>
    private int TargetPlayerIndex;
	private float PrgBattleValue;

	/// <summary>
	/// Damage per player index; InitUI reallocates it, so earlier totals are lost. Negative indices
	/// add to AccumulatedDamage_MyTeam instead.
	/// </summary>
	public float[] AccumulatedDamage_Player;
	public float AccumulatedDamage_MyTeam;

    /// <summary>
    /// Count from the last InitUI. It limits the FixedUpdate loop and equals playerDatas.Length.
    /// </summary>
    private int PlayerCount;
    /// <summary>
    /// True only in Training and RankEpisode; score popups from ShowScoreUI appear only when it is
    /// set.
    /// </summary>
    private bool OnShowAddScore;

	public UI_HitPointMessage UIRuneMessage;
	/// <summary>
	/// When true, AddScore also spawns a bullet effect that carries the score value.
	/// </summary>
	public bool OnEffectRankEpisode;

	/// <summary>
	/// BonusGold collects one BonusGoldHeadShot amount per AddBonusGold call.
	/// </summary>
	public SInt BonusGold;
	public SInt BonusGoldHeadShot;

    /// <summary>
    /// Precondition: players and playerUI must hold at least TmpPlayerCount entries, because both
    /// are indexed up to PlayerCount - 1.
    /// </summary>
    public void InitUI(int TmpPlayerCount)
    {
		BonusGold.set(0);
		BonusGoldHeadShot.set(0);
		// In League mode the headshot bonus stays 0, so AddBonusGold adds nothing there. Other
		// modes take it from the episode index.
		if (Mng_Scenes.instance.playData.playType != PlayType.League)
		{
			BonusGoldHeadShot.set(CVReward.GetBonusGoldHeadShot(Mng_Scenes.instance.playData.EpisodeIndex.get()));
		}

        PlayerCount = TmpPlayerCount;

        UI_OtherPlayer.SetActive(false);
        if(PlayerCount > 1 && Mng_Scenes.instance.playData.otherplayerType == OtherPlayerType.Enemy)
        {
            UI_OtherPlayer.SetActive(true);
        }

        // Hides every player object first; the loop below turns on only the first PlayerCount, so
        // unused slots stay hidden.
        for(int i = 0; i < players.Length; i++)
        {
            players[i].gameObject.SetActive(false);
        }

        // A fresh PlayerData per call discards all statistics from the previous match.
        playerDatas = new PlayerData[PlayerCount];
        for(int i = 0; i < PlayerCount; i ++)
        {
            playerDatas[i] = new PlayerData();

			playerDatas[i].airecordInLeague.Reset();
			// Only player 0 in League mode gets a league AI record. The map index is stored, then
			// a saved record is copied in when GameData has one (index >= 0); otherwise the reset
			// record stays.
			if(i == 0 && Mng_Scenes.instance.playData.playType == PlayType.League)
			{
				int LeagueMapIndex = Mng_Scenes.instance.playData.LeagueMapIndex.get();
				playerDatas[i].airecordInLeague.LeagueMapIndex.set(LeagueMapIndex);

	            int index = GameData.GetIndexAIRecordInLeague(LeagueMapIndex);
	            if (index >= 0)
	            {
	                playerDatas[i].airecordInLeague.Copy(GameData.airecordInLeagues[index]);
	            }
			}

            // Starts each health bar at full, rate 1.
            RenewPrgHealth(i, 1f);
            players[i].gameObject.SetActive(true);
            UserPlayData TmpUserPlayData = null;
            // Index 0 is the local user. Every other index reads OtherUserPlayData, so with three
            // or more players they all share one data set.
            if(i == 0)
            {
                TmpUserPlayData = Mng_Scenes.instance.playData.MyUserPlayData;
            }
            else
            {
                TmpUserPlayData = Mng_Scenes.instance.playData.OtherUserPlayData;
            }

			bool OnPlayerImage = false;
			string UserName = string.Empty;

			// League shows the player's name and profile image. Other modes show a localized name
			// keyed by "CharacterName" joined with the character type, plus an animated character
			// sprite.
			if(Mng_Scenes.instance.playData.playType == PlayType.League)
			{
				UserName = TmpUserPlayData.PlayerName;
				OnPlayerImage = true;
			}
			else
			{
				UserName = Localization.instance.Get(Mng_Text.CombineString("CharacterName", TmpUserPlayData.character.Type.get().ToString()));
				OnPlayerImage = false;
			}

			playerUI[i].UT_Text.Text = UserName;

			if (OnPlayerImage)
			{
				playerUI[i].PS_Image.gameObject.SetActive(true);
				RenderingEffect.instance.SetUserImage(playerUI[i].PS_Image, TmpUserPlayData.FacebookID, TmpUserPlayData.ImageURL, TmpUserPlayData.character.Type.get() , 128, true);
				playerUI[i].PS_Character.gameObject.SetActive(false);
			}
			else
			{
				playerUI[i].PS_Image.gameObject.SetActive(false);
				playerUI[i].PS_Character.gameObject.SetActive(true);
				int ComponentIndex = TmpUserPlayData.character.Type.get();
				// Skips PlayAnim when the character type has no matching animation entry.
				if(ComponentIndex >= 0 && ComponentIndex < playerUI[i].PS_Character.animations.Length)
				{
					playerUI[i].PS_Character.PlayAnim(ComponentIndex);
				}
			}

            players[i].Init(i, TmpUserPlayData);

			// Every slot is cleared with Init before runes are applied. Slots up to index RuneSlot
			// inclusive show equipped runes; later ones lock. Example: RuneSlot 1 renews slots 0
			// and 1 if equipped and locks slot 2 onward.
			if (playerUI[i].runeSlots != null)
			{
				for (int j = 0; j < playerUI[i].runeSlots.Length;j++)
				{
					if (playerUI[i].runeSlots[j] != null)
					{
						playerUI[i].runeSlots[j].Init();
					}
				}

				if (TmpUserPlayData.runes != null)
				{
					for (int j = 0; j < TmpUserPlayData.runes.Length;j++)
					{
						if (playerUI[i].runeSlots[j] != null)
						{
							Rune rune = TmpUserPlayData.runes[j];
							if (j < TmpUserPlayData.RuneSlot + 1)
							{
								if (rune.IsEquiped())
								{
									playerUI[i].runeSlots[j].Renew(rune);
								}
							}
							else
							{
								playerUI[i].runeSlots[j].Lock();
							}

						}
					}
				}
			}

			if(Mng_Scenes.instance.playData.playType == PlayType.League )
			{
				playerUI[i].ShowUILeague(TmpUserPlayData.RankClass, TmpUserPlayData.FlagName);
			}
			else
			{
				playerUI[i].HideUILeague();
			}

        }

        // Damage buffers are sized to the new player count and zeroed.
        AccumulatedDamage_Player = new float[PlayerCount];
		AccumulatedDamage_MyTeam = 0f;

		// The score panel appears only in RankEpisode, in price style, or in Training, as plain
		// text.
		if (Mng_Scenes.instance.playData.playType == PlayType.RankEpisode ||
		Mng_Scenes.instance.playData.playType == PlayType.Training)
		{
			UI_Score.SetActive(true);
			if (Mng_Scenes.instance.playData.playType == PlayType.RankEpisode)
			{
				UT_Score.gameObject.SetActive(false);
				UI_Price_Score.gameObject.SetActive(true);
			}
			else
			{
				UT_Score.gameObject.SetActive(true);
				UI_Price_Score.gameObject.SetActive(false);
			}
		}
		else
		{
			UI_Score.SetActive(false);
		}

		// Runs after panel visibility is set, because RenewUI writes only to widgets that are
		// active in the hierarchy.
		Mng_Controller.instance.RenewBulletUI();
		RenewUI();

        OnShowAddScore = false;
        if(Mng_Scenes.instance.playData.playType == PlayType.Training ||
            Mng_Scenes.instance.playData.playType == PlayType.RankEpisode)
        {
            OnShowAddScore = true;
        }

		UIRuneMessage.Hide();
    }

    public int GetPlayerCount()
    {
        return playerDatas.Length;
    }

    /// <summary>
    /// Advances before returning, so with two players the calls give 1, 0, 1, and so on starting
    /// from 0. With one player the result is always 0.
    /// </summary>
    public int GetTargetPlayerIndex()
    {
        TargetPlayerIndex++;
        if(TargetPlayerIndex >= playerDatas.Length)
        {
            TargetPlayerIndex = 0;
        }
        return TargetPlayerIndex;
    }

    /// <summary>
    /// Counts every shot in the total and only valid ones in FireCount_Valid.
    /// </summary>
    public void AddFireCount(int playerIndex, bool IsValid)
    {
        if (playerIndex >= 0 && playerIndex < playerDatas.Length)
        {
            playerDatas[playerIndex].AddFireCount(IsValid);
        }
    }
    public void AddHitPart(int playerIndex, PartOfBody enemyPart)
    {
        if (playerIndex >= 0 && playerIndex < playerDatas.Length)
        {
            playerDatas[playerIndex].AddHitPart(enemyPart);
        }
    }

    public void AddKillCount(int playerIndex, PartOfBody enemyPart)
    {
		if (playerIndex >= 0 && playerIndex < playerDatas.Length)
		{
	        playerDatas[playerIndex].AddKillCount(enemyPart);
			RenewUI();
		}
    }

    public void AddSpecialShotEffectType(int playerIndex, SpecialShotEffectType TmpSpecialShotEffectType)
    {
		if (playerIndex >= 0 && playerIndex < playerDatas.Length)
		{
	        playerDatas[playerIndex].AddSpecialShotEffectType(TmpSpecialShotEffectType);
		}
    }

	/// <summary>
	/// The score comes from CVPlay for the body part hit. Only player 0 gets a popup, shown in gold
	/// with a dark brown outline.
	/// </summary>
	public void AddScore(int playerIndex, PartOfBody enemyPart, Vector3 SpawnPos, Vector3 TmpDirection)
	{
		if (playerIndex >= 0 && playerIndex < playerDatas.Length)
		{
			int Score = CVPlay.GetScoreByPartOfBody(enemyPart);
			playerDatas[playerIndex].AddScore(Score);
			RenewUI();

			if(playerIndex == 0)
			{
				ShowScoreUI(Score, SpawnPos, Supporter.GetColorFromInteger(236, 198, 0, 255), Supporter.GetColorFromInteger(60, 30, 0, 255) );
			}

			if(OnEffectRankEpisode)
			{
				Mng_Effect.instance.SpawnPlayerBullet(SpawnPos, TmpDirection, Score, 0);
			}
		}
	}

	/// <summary>
	/// The score comes from the kill count; player 0's popup is red with a black outline. No bullet
	/// effect is spawned here.
	/// </summary>
	public void AddScoreByMultiKill(int playerIndex, int KillCount, Vector3 SpawnPos)
	{
		if (playerIndex >= 0 && playerIndex < playerDatas.Length)
		{
			int Score = CVPlay.GetScoreMultiKill(KillCount);
			playerDatas[playerIndex].AddScore(Score);
			RenewUI();

			if(playerIndex == 0)
			{
				ShowScoreUI(Score, SpawnPos, Color.red, Supporter.GetColorFromInteger(0, 0, 0, 255) );
			}
		}
	}

	/// <summary>
	/// Takes a pooled "Text_Score" object from the EffectsMiddle pool, places its text at SpawnPos,
	/// and reparents it under the effect UI root. Does nothing unless OnShowAddScore is set.
	/// </summary>
	private void ShowScoreUI(int TmpScore, Vector3 SpawnPos, Color TmpColor, Color TmpOutLineColor)
	{
		if(OnShowAddScore)
		{
			Text_Score TmpUI = Mng_Pooling.instance.GetGameObject(PoolingListType.EffectsMiddle, "Text_Score", CVPlay.GetPositionOfPoolingObjects(), Quaternion.identity, false, false, true).GetComponent<Text_Score>();
			if (TmpUI != null)
			{
				TmpUI.SetText(SpawnPos, TmpScore, TmpColor, TmpOutLineColor);
				TmpUI.transform.parent = Mng_Effect.instance.UIs.transform;
			}
		}
	}

	/// <summary>
	/// Adds the fixed per-headshot amount fixed in InitUI; the position and direction arguments do
	/// not change it.
	/// </summary>
	public void AddBonusGold(Vector3 SpawnPos, Vector3 TmpDirection)
	{
		BonusGold.Add(BonusGoldHeadShot.get());
	}

	/// <summary>
	/// Shows player 0's score with thousands separators, for example 12345 as "12,345" in an
	/// English culture. It needs playerDatas to hold at least one entry.
	/// </summary>
	private void RenewUI()
	{
		if(UI_Score.gameObject.activeInHierarchy)
		{
			UT_Score.Text = playerDatas[0].Score.get().ToString("N0");
		}
		if(UI_Price_Score.gameObject.activeInHierarchy)
		{
			UI_Price_Score.Text = playerDatas[0].Score.get().ToString("N0");
		}
	}

	/// <summary>
	/// Checks the player index, the slot array and the slot index before the slot blinks. Only
	/// player 0 also gets the rune ability message.
	/// </summary>
	public void ShowRuneUsingBling(int playerIndex, int RuneSlotIndex, int RuneType, int RuneClass, float Option)
	{
		if (playerIndex >= 0 && playerIndex < playerUI.Length &&
			playerUI[playerIndex].runeSlots != null &&
		    RuneSlotIndex >= 0 && RuneSlotIndex < playerUI[playerIndex].runeSlots.Length)
		{
			playerUI[playerIndex].runeSlots[RuneSlotIndex].StartBling();
			if (playerIndex == 0)
			{
				UIRuneMessage.Show(Mng_Text.GetRuneAbilityValue(RuneType, Option));
			}
		}
	}

    /// <summary>
    /// Expects a rate from 0 to 1. The knob x is Lerp(-1, 1, rate) * width / 2. Example: width 200
    /// and rate 0.25 give -0.5 * 100 = -50. Mathf.Lerp clamps the rate, so values outside the range
    /// pin the knob to an edge.
    /// </summary>
    public void RenewPrgHealth(int playerIndex, float TmpHealthRate)
    {
        if (playerIndex >= 0 && playerIndex < playerUI.Length)
        {
            playerUI[playerIndex].Prg_Health_Main.Value = TmpHealthRate;
            Vector3 TmpVector = playerUI[playerIndex].Tf_Knob.localPosition;
			TmpVector.x = Mathf.Lerp(-1f, 1f, TmpHealthRate) * playerUI[playerIndex].Prg_Health_Main.width * 0.5f;
            playerUI[playerIndex].Tf_Knob.localPosition = TmpVector;
            // Clips both knob sprites to the bar's rectangle so they are not drawn past its ends.
            Vector2 SpriteClipSize = new Vector2(playerUI[playerIndex].Prg_Health_Main.width, playerUI[playerIndex].Prg_Health_Main.height);
            Supporter.ClipSpriteRoot(playerUI[playerIndex].UI_Knob, SpriteClipSize , playerUI[playerIndex].Prg_Health_Main.transform);
            Supporter.ClipSpriteRoot(playerUI[playerIndex].UI_KnobLight, SpriteClipSize, playerUI[playerIndex].Prg_Health_Main.transform);

            // On a drop, the sub bar keeps its old value and is shown with the knob light for
            // FixedUpdate to ease down. On a rise or no change, it snaps to the new value.
            if(TmpHealthRate < playerUI[playerIndex].Prg_Health_Sub.Value)
            {
                playerUI[playerIndex].OnRenewPrg = true;
                playerUI[playerIndex].Prg_Health_Sub.gameObject.SetActive(true);
                playerUI[playerIndex].UI_KnobLight.gameObject.SetActive(true);
            }
            else
            {
                playerUI[playerIndex].Prg_Health_Sub.Value = TmpHealthRate;
            }
        }
    }

    /// <summary>
    /// Each step moves the sub bar toward the main bar by a Time.deltaTime fraction of the gap.
    /// Example: a 0.02 step with sub 1 and main 0.5 gives 0.99. Within 0.01 it snaps, hides and
    /// stops animating.
    /// </summary>
    private void FixedUpdate()
    {
        for(int i = 0; i < PlayerCount; i++)
        {
            if(playerUI[i].OnRenewPrg)
            {
                playerUI[i].Prg_Health_Sub.Value = Mathf.Lerp(playerUI[i].Prg_Health_Sub.Value, playerUI[i].Prg_Health_Main.Value, Time.deltaTime);
                if(Mathf.Abs(playerUI[i].Prg_Health_Sub.Value - playerUI[i].Prg_Health_Main.Value) <= 0.01f)
                {
                    playerUI[i].Prg_Health_Sub.Value = playerUI[i].Prg_Health_Main.Value;
                    playerUI[i].Prg_Health_Sub.gameObject.SetActive(false);
                    playerUI[i].UI_KnobLight.gameObject.SetActive(false);
                    playerUI[i].OnRenewPrg = false;
                }
            }
        }
    }

    /// <summary>
    /// Needs at least two players, since it reads index 1. Player 0 wins when its Damage is greater
    /// than or equal to player 1's, so a tie counts as a win.
    /// </summary>
    public bool IsWin()
    {
        bool OnWin = false;

        if(playerDatas[0].Damage >= playerDatas[1].Damage)
        {
            OnWin = true;
        }

        return OnWin;
    }

	/// <summary>
	/// A negative index adds to the team total; indices past the array are dropped.
	/// </summary>
	public void AddAccumulatedDamage(int playerIndex, float TmpAccumulatedDamage)
	{
		if (playerIndex <0)
		{
			AccumulatedDamage_MyTeam += TmpAccumulatedDamage;
		}
		else if ((playerIndex >= 0) && (playerIndex < AccumulatedDamage_Player.Length))
		{
			AccumulatedDamage_Player[playerIndex] += TmpAccumulatedDamage;
		}
	}
}

/// <summary>
/// Scene references for one player's HUD, indexed in step with players and playerDatas.
/// </summary>
[System.Serializable]
public class PlayerUI
{
	public PackedSprite PS_Image;
	public PackedSprite PS_Character;
	public GameObject UI_League;
    public PackedSprite PS_RankClass;
    public PackedSprite PS_Flag;
    public UnityText UT_Text;
    public UIProgressBar Prg_Health_Main;
    public UIProgressBar Prg_Health_Sub;
    public PackedSprite UI_Knob;
    public Transform Tf_Knob;
    public PackedSprite UI_KnobLight;
    /// <summary>
    /// True while the sub health bar trails behind the main bar.
    /// </summary>
    public bool OnRenewPrg;
    public RuneSlot[] runeSlots;

	/// <summary>
	/// The flag is set only when PS_Flag is assigned.
	/// </summary>
	public void ShowUILeague(int RankClass, string FlagName)
	{
		UI_League.SetActive(true);
		RenderingEffect.instance.SetImageRankClass(PS_RankClass, null, RankClass, 2);
		if (PS_Flag != null)
			RenderingEffect.instance.SetFlag(PS_Flag, FlagName);
	}

	public void HideUILeague()
	{
		UI_League.SetActive(false);
	}
}

/// <summary>
/// Per-match counters for one player, created anew by each InitUI call.
/// </summary>
[System.Serializable]
public class PlayerData
{
    /// <summary>
    /// The value IsWin compares between players 0 and 1.
    /// </summary>
    public float Damage;
    public SInt FireCount_Total;
    public SInt FireCount_Valid;

    public SInt ShotCount_Head;
    public SInt ShotCount_Arm;
    public SInt ShotCount_Hand;
    public SInt ShotCount_Thigh;
    public SInt ShotCount_Leg;
    public SInt ShotCount_Body;

    public SInt AttackedCount;
    public SInt DamagedCount;
    
    public SInt KillCount_Head;
    public SInt KillCount_Body;
    public SInt KillCount_Arms;
    public SInt KillCount_Hands;
    public SInt KillCount_Thighs;
    public SInt KillCount_Legs;
    public SInt Score;
	public SInt KillCount_Barrel;
    public SInt DoubleKillCount;
    public SInt TripleKillCount;
    public SInt MultiKillCount;
	public SInt AvoidCount;
	public SInt MovingKillCount;
	public SInt KillCount_Head_Sniper;

	public AIRecordInLeague airecordInLeague = new AIRecordInLeague();

    public void AddFireCount(bool IsValid)
    {
        FireCount_Total.Add(1);
        if(IsValid)
        {
            FireCount_Valid.Add(1);
        }
    }

    /// <summary>
    /// Left and right limbs share one counter; Body, Ass and any part not listed count as body
    /// hits.
    /// </summary>
    public void AddHitPart(PartOfBody enemyPart)
    {
        switch(enemyPart)
        {
            case PartOfBody.Head:
                ShotCount_Head.Add(1);
                break;
            case PartOfBody.Arm_L:
            case PartOfBody.Arm_R:
                ShotCount_Arm.Add(1);
                break;
            case PartOfBody.Hand_L:
            case PartOfBody.Hand_R:
                ShotCount_Hand.Add(1);
                break;
            case PartOfBody.Thigh_L:
            case PartOfBody.Thigh_R:
                ShotCount_Thigh.Add(1);
                break;
            case PartOfBody.Leg_L:
            case PartOfBody.Leg_R:
                ShotCount_Leg.Add(1);
                break;
            case PartOfBody.Body:
            case PartOfBody.Ass:
            default:
                ShotCount_Body.Add(1);
                break;
        }
    }

    /// <summary>
    /// Kills are grouped the same way as hits in AddHitPart.
    /// </summary>
    public void AddKillCount(PartOfBody enemyPart)
    {
        switch (enemyPart)
        {
            case PartOfBody.Head:
                KillCount_Head.Add(1);
                break;
            case PartOfBody.Arm_L:
            case PartOfBody.Arm_R:
                KillCount_Arms.Add(1);
                break;
            case PartOfBody.Hand_L:
            case PartOfBody.Hand_R:
                KillCount_Hands.Add(1);
                break;
            case PartOfBody.Thigh_L:
            case PartOfBody.Thigh_R:
                KillCount_Thighs.Add(1);
                break;
            case PartOfBody.Leg_L:
            case PartOfBody.Leg_R:
                KillCount_Legs.Add(1);
                break;
            case PartOfBody.Body:
            case PartOfBody.Ass:
            default:
                KillCount_Body.Add(1);
                break;
        }
    }

    /// <summary>
    /// Effect types other than the three kill streaks are ignored.
    /// </summary>
    public void AddSpecialShotEffectType(SpecialShotEffectType TmpSpecialShotEffectType)
    {
        switch(TmpSpecialShotEffectType)
        {
            case SpecialShotEffectType.DoubleKill:
                DoubleKillCount.Add(1);
                break;
            case SpecialShotEffectType.TrippleKille:
                TripleKillCount.Add(1);
                break;
            case SpecialShotEffectType.MultiKill:
                MultiKillCount.Add(1);
                break;
        }
    }

    public void AddScore(int TmpScore)
    {
        Score.Add(TmpScore);
    }

	/// <summary>
	/// Sums only the six body-part kill counters; barrel kills and streak counts are not included.
	/// </summary>
	public int GetKillCountTotal()
	{
		return KillCount_Head.get() + KillCount_Body.get() + KillCount_Arms.get() + KillCount_Hands.get() + KillCount_Thighs.get() + KillCount_Legs.get();
	}
}
