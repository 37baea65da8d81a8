/// <summary>
/// Holds the tuning for training rounds. It derives score thresholds for result classes 0–3 from
/// the per-body-part scores, and turns an episode and clear count into TrainingData: target
/// distances, spawn mixes and timing that get harder every ten clears. For the mission variant,
/// GetTrainingSheetInMission asks GetTrainingDataInMission for a batch size and weapon weights. It
/// then builds a StageSheet of exactly seven generated enemies, each rolling a weapon from those
/// weights. TrainingData and TrainingDataInMission are plain holders; GetMaxDistance reports the
/// farthest target line.
/// </summary>
public static class CVTraining
{
	public const	float	PlayTimeOfTraining = 60.0f;
	public const	int		TargetCountKill = 7;
	public const	int		LimitHeadShotCount_S = 6;
	public const	int		LimitHeadShotCount_A = 4;
	public const	int		LimitHeadShotCount_B = 2;
	public const	int		MaxClearCountOfTraining = 50;		// 최고레벨

	// 맵 편차
	public const	float	Interval_MapSectionB = 25.412f;
	public const	float	AddingDistance_MapSectionAOtherSide = 5.406f;

	// 표적 사이즈(x)
	public const	float	SizeOfX_TargetTraining = 1.0f;
	public const	float	SizeOfX_SpawnWallShort = 1.7f;
	public const	float	SizeOfX_SpawnWallMiddle = 5.2f;
	public const	float	SizeOfX_SpawnWallBig = 11.5f;

	// AI표적 높이
	public const	float	HeightOfAITargetBig = 1.0f;
	public const	float	HeightOfAITargetSmall = 1.0f;

	/// <summary>
	/// The base is the body-shot score times TargetCountKill, as if all seven kills were body
	/// shots. Classes 1, 2 and 3 add the head-over-body difference 2, 4 or 6 times. Any other class
	/// gets the base. With head 100 and body 50, class 2 needs 350 + 50 × 4 = 550.
	/// </summary>
	public static int GetLimitScoreForResultClass(int TmpClassResult) {
		int ScoreOfHeadshot = CVPlay.GetScoreByPartOfBody(PartOfBody.Head);
		int ScoreOfBody = CVPlay.GetScoreByPartOfBody(PartOfBody.Body);
		int v = ScoreOfBody * CVTraining.TargetCountKill;
		int ScoreDifferenceBetweenHeadshotAndBodyshot = ScoreOfHeadshot - ScoreOfBody;
		switch(TmpClassResult) {
			case 0: break;
			case 1: v += ScoreDifferenceBetweenHeadshotAndBodyshot * 2; break;
			case 2: v += ScoreDifferenceBetweenHeadshotAndBodyshot * 4; break;
			case 3: v += ScoreDifferenceBetweenHeadshotAndBodyshot * 6; break;
		}
		return v;
	}
	/// <summary>
	/// Tests the thresholds from the highest class down and returns the first one the score
	/// reaches. This relies on the thresholds growing with the class, which holds while head shots
	/// outscore body shots. A score below even the class-0 threshold still returns 0.
	/// </summary>
	public static int GetResultClass(int TmpScore) {
		int ResultClass = 0;
		for(int i = 3; i >= 0; i--) {
			if(TmpScore >= CVTraining.GetLimitScoreForResultClass(i)) {
				ResultClass = i;
				break;
			}
		}
		return ResultClass;
	}

	// 훈련 데이터
	public static TrainingData GetTrainingData(int EpisodeIndex, int ClearCount) {
		if(EpisodeIndex >= 3) {
			EpisodeIndex = 2;
		}
		if(ClearCount > CVTraining.MaxClearCountOfTraining) {
			ClearCount = CVTraining.MaxClearCountOfTraining;
		}
		int TmpClearCount = (int)(ClearCount / 10);
		TrainingData Data = new TrainingData();
		// The base distance is 20, plus 5 per episode, plus 5 per full five clears. For episode 1
		// with 23 clears, that is 25 + 4 × 5 = 45. Fixed lines then sit at 50, 55 and 60, and
		// moving lines at 75 and 85.
		float YValue = 20 + (EpisodeIndex * 5);
		YValue += (int)(ClearCount / 5) * 5;

		Data.Fix_lines = new float[] { YValue + 5.0f, YValue + 10.0f, YValue + 15.0f };
		Data.Move_lines = new float[] { YValue + 30.0f, YValue + 40.0f };
		Data.Fix_MinCount = 2;
		Data.Fix_MaxCount = 3;
		Data.Move_MinCount = 1;
		Data.Move_MaxCount = 1;
		// Each tier moves 0.2 of the fixed spawn share from short walls to middle walls and lowers
		// the big-target rate by 0.2. It also cuts the fixed delay by 0.5 s and raises moving
		// speed by 0.1.
		switch (TmpClearCount) {		// 0 ~ 5
			case 0:
				Data.Fix_SpawnRate_Short = 1.0f;
				Data.Fix_SpawnRate_Middle = 0.0f;
				Data.Fix_DelayTime = 7.0f;
				Data.Fix_RateOfBig = 1.0f;
				Data.Move_SpawnRate_Middle = 0.5f;
				Data.Move_MovingSpeed = 1.0f;
				Data.Move_RateOfBig = 1.0f;
				break;
			case 1:
				Data.Fix_SpawnRate_Short = 0.8f;
				Data.Fix_SpawnRate_Middle = 0.2f;
				Data.Fix_DelayTime = 6.5f;
				Data.Fix_RateOfBig = 0.8f;
				Data.Move_SpawnRate_Middle = 0.5f;
				Data.Move_MovingSpeed = 1.1f;
				Data.Move_RateOfBig = 0.8f;
				break;
			case 2:
				Data.Fix_SpawnRate_Short = 0.6f;
				Data.Fix_SpawnRate_Middle = 0.4f;
				Data.Fix_DelayTime = 6.0f;
				Data.Fix_RateOfBig = 0.6f;
				Data.Move_SpawnRate_Middle = 0.5f;
				Data.Move_MovingSpeed = 1.2f;
				Data.Move_RateOfBig = 0.6f;
				break;
			case 3:
				Data.Fix_SpawnRate_Short = 0.4f;
				Data.Fix_SpawnRate_Middle = 0.6f;
				Data.Fix_DelayTime = 5.5f;
				Data.Fix_RateOfBig = 0.4f;
				Data.Move_SpawnRate_Middle = 0.5f;
				Data.Move_MovingSpeed = 1.3f;
				Data.Move_RateOfBig = 0.4f;
				break;
			case 4:
				Data.Fix_SpawnRate_Short = 0.2f;
				Data.Fix_SpawnRate_Middle = 0.8f;
				Data.Fix_DelayTime = 5.0f;
				Data.Fix_RateOfBig = 0.2f;
				Data.Move_SpawnRate_Middle = 0.5f;
				Data.Move_MovingSpeed = 1.4f;
				Data.Move_RateOfBig = 0.2f;
				break;
			default:
				Data.Fix_SpawnRate_Short = 0.0f;
				Data.Fix_SpawnRate_Middle = 1.0f;
				Data.Fix_DelayTime = 4.5f;
				Data.Fix_RateOfBig = 0.0f;
				Data.Move_SpawnRate_Middle = 0.5f;
				Data.Move_MovingSpeed = 1.5f;
				Data.Move_RateOfBig = 0.0f;
				break;
		}

		return Data;
	}
	// 튜토리얼 데이터
	public static TrainingData GetTrainingDataForTutorial() {
		TrainingData Data = new TrainingData();

		Data.Fix_lines = new float[] { 15.0f, 20.0f, 25.0f };
		Data.Fix_SpawnRate_Short = 1.0f;
		Data.Fix_SpawnRate_Middle = 0.0f;
		Data.Fix_MinCount = 3;
		Data.Fix_MaxCount = 4;
		Data.Fix_DelayTime = 7.0f;
		Data.Fix_RateOfBig = 1.0f;
		Data.Move_lines = new float[] { 40.0f, 45.0f };
		Data.Move_MinCount = 1;
		Data.Move_MaxCount = 1;
		Data.Move_SpawnRate_Middle = 0.5f;
		Data.Move_MovingSpeed = 1.0f;
		Data.Move_RateOfBig = 0.9f;

		return Data;
	}

	// [미션] 훈련 스테이지 데이터
	public static StageSheet GetTrainingSheetInMission(int EpisodeIndex, int ClearCount) {
		StageSheet Sheet = new StageSheet();
		Sheet.EpisodeIndex = EpisodeIndex;
		Sheet.SilenceTime = false;
		Sheet.StartingFight = true;

		TrainingDataInMission Data = CVTraining.GetTrainingDataInMission(EpisodeIndex, ClearCount);
		while(true) {
			if(Sheet.ELS.listEnemies.Count < 7) {
				int AddCount = Data.EnemyCountAtSameTime;
				int RemainCount = 7 - Sheet.ELS.listEnemies.Count;
				if(AddCount > RemainCount) {
					AddCount = RemainCount;
				}

				for(int j = 0; j < AddCount; j++) {
					EnemyWeaponType WeaponType = EnemyWeaponType.Colt;
					// Picks a weapon from cumulative slices of one roll in [0, 1]. With Lamington
					// 0.15, MP40 0.15 and M24SWS 0.05, rolls below 0.15 give Lamington and below
					// 0.30 give MP40. The AK47 slice is empty, below 0.35 gives M24SWS, and
					// anything else falls through to Colt.
					float Rate = UnityEngine.Random.Range(0.0f, 1.0f);
					if(Rate < Data.WeaponRate_Lamington) {
						WeaponType = EnemyWeaponType.Lamington;
					} else if(Rate < Data.WeaponRate_Lamington + Data.WeaponRate_MP40) {
						WeaponType = EnemyWeaponType.MP40;
					} else if(Rate < Data.WeaponRate_Lamington + Data.WeaponRate_MP40 + Data.WeaponRate_AK47) {
						WeaponType = EnemyWeaponType.AK47;
					} else if(Rate < Data.WeaponRate_Lamington + Data.WeaponRate_MP40 + Data.WeaponRate_AK47 + Data.WeaponRate_M24SWS) {
						WeaponType = EnemyWeaponType.M24SWS;
					} else if(Rate < Data.WeaponRate_Lamington + Data.WeaponRate_MP40 + Data.WeaponRate_AK47 + Data.WeaponRate_M24SWS + Data.WeaponRate_Bazooka0) {
						WeaponType = EnemyWeaponType.Bazooka0;
					} else if(Rate < Data.WeaponRate_Lamington + Data.WeaponRate_MP40 + Data.WeaponRate_AK47 + Data.WeaponRate_M24SWS + Data.WeaponRate_Bazooka0 + Data.WeaponRate_Gatling0) {
						WeaponType = EnemyWeaponType.Gatling0;
					} else {
						WeaponType = EnemyWeaponType.Colt;
					}

					EnemySheet Enemy = new EnemySheet();
					Enemy.enemyCategory = EnemyCategory.Normal;
					// The M24SWS is the only weapon spawned on rooftops; every other weapon spawns
					// on the ground.
					if(WeaponType == EnemyWeaponType.M24SWS) {
						Enemy.spawnPosition = EnemySpawnPosition.OnRooftop;
					} else {
						Enemy.spawnPosition = EnemySpawnPosition.OnGround;
					}
					Enemy.WeaponType = WeaponType;
					Enemy.Appearance = -1;
					Enemy.SpawnIndex = -1;
					Enemy.GroupIndex = -1;
					Enemy.FightIndex = -1;
					Enemy.HideIndex = -1;
					Enemy.RunAwayIndex = -1;
					// Every generated enemy records the same batch size that was used to fill the
					// sheet.
					Enemy.MaxEnemyCount = Data.EnemyCountAtSameTime;
					Sheet.ELS.listEnemies.Add(Enemy);

					if(Sheet.ELS.listEnemies.Count >= 7) {
						break;
					}
				}
			} else break;
		}

		return Sheet;
	}

	// [미션] 훈련 본등록 데이터
	public static TrainingDataInMission GetTrainingDataInMission(int EpisodeIndex, int ClearCount) {
		int TensDigitOfClearCount = (int)(ClearCount / 10);
		TrainingDataInMission Data = new TrainingDataInMission();

		if(EpisodeIndex == 0) {
			switch(TensDigitOfClearCount) {
				case 0: Data.EnemyCountAtSameTime = 4; break;
				case 1: Data.EnemyCountAtSameTime = 5; Data.WeaponRate_Lamington = 0.15f; break;
				case 2: Data.EnemyCountAtSameTime = 6; Data.WeaponRate_Lamington = 0.15f; Data.WeaponRate_MP40 = 0.15f; break;
				default: Data.EnemyCountAtSameTime = 7; Data.WeaponRate_Lamington = 0.15f; Data.WeaponRate_MP40 = 0.15f; Data.WeaponRate_M24SWS = 0.05f; break;
			}
		}
		else if(EpisodeIndex == 1) {
			switch(TensDigitOfClearCount) {
				case 0: Data.EnemyCountAtSameTime = 4; Data.WeaponRate_Lamington = 0.15f; break;
				case 1: Data.EnemyCountAtSameTime = 5; Data.WeaponRate_Lamington = 0.15f; Data.WeaponRate_MP40 = 0.15f; break;
				case 2: Data.EnemyCountAtSameTime = 6; Data.WeaponRate_Lamington = 0.15f; Data.WeaponRate_MP40 = 0.15f; Data.WeaponRate_M24SWS = 0.05f; break;
				default: Data.EnemyCountAtSameTime = 7; Data.WeaponRate_Lamington = 0.15f; Data.WeaponRate_MP40 = 0.15f; Data.WeaponRate_M24SWS = 0.05f; break;
			}
		}
		// 기타
		else {
			switch(TensDigitOfClearCount) {
				case 0: Data.EnemyCountAtSameTime = 4; Data.WeaponRate_Lamington = 0.15f; Data.WeaponRate_MP40 = 0.15f; break;
				case 1: Data.EnemyCountAtSameTime = 5; Data.WeaponRate_Lamington = 0.15f; Data.WeaponRate_MP40 = 0.15f; Data.WeaponRate_M24SWS = 0.05f; break;
				case 2: Data.EnemyCountAtSameTime = 6; Data.WeaponRate_Lamington = 0.15f; Data.WeaponRate_MP40 = 0.15f; Data.WeaponRate_M24SWS = 0.05f; break;
				default: Data.EnemyCountAtSameTime = 7; Data.WeaponRate_Lamington = 0.15f; Data.WeaponRate_MP40 = 0.15f; Data.WeaponRate_M24SWS = 0.05f; break;
			}
		}

		return Data;
	}
}
/// <summary>
/// Holds the spawn settings for one training round, with a fixed-target group and a moving-target
/// group.
/// </summary>
public class TrainingData
{
	// 고정형
	public	float[]	Fix_lines;
	public	float	Fix_SpawnRate_Short;
	public	float	Fix_SpawnRate_Middle;
	public	int		Fix_MinCount;
	public	int		Fix_MaxCount;
	public	float	Fix_DelayTime;
	public	float	Fix_RateOfBig;

	// 이동형
	public	float[]	Move_lines;
	public	float	Move_SpawnRate_Middle;
	public	int		Move_MinCount;
	public	int		Move_MaxCount;
	public	float	Move_MovingSpeed;
	public	float	Move_RateOfBig;

	/// <summary>
	/// Returns the largest value across both line arrays, skipping a null array. If both are null
	/// or empty, or every value is at most 0, the result is 0. For episode 1 with 23 clears, it
	/// gives 85.
	/// </summary>
	public float GetMaxDistance() {
		float Result = 0.0f;
		if(this.Fix_lines != null) {
			for(int i = 0; i < this.Fix_lines.Length; i++) {
				if(Result < this.Fix_lines[i]) {
					Result = this.Fix_lines[i];
				}
			}
		}
		if(this.Move_lines != null) {
			for(int i = 0; i < this.Move_lines.Length; i++) {
				if(Result < this.Move_lines[i]) {
					Result = this.Move_lines[i];
				}
			}
		}
		return Result;
	}
}
// [미션] 훈련
public class TrainingDataInMission
{
	public	int		EnemyCountAtSameTime;
	public	float	WeaponRate_Lamington;
	public	float	WeaponRate_MP40;
	public	float	WeaponRate_AK47;
	public	float	WeaponRate_M24SWS;
	public	float	WeaponRate_Bazooka0;
	public	float	WeaponRate_Gatling0;
}
