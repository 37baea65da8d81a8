/*
 * Runs the target-training stage. InitTargetTraining builds slots on lines along z, drawing wall
 * sizes, counts and x positions at random and rejecting overlaps on a line. FixedUpdate then
 * spawns a new batch of fixed or moving targets into free slots whenever the live count of that
 * kind falls to 0. A target holds its slot until RemoveInSpawner frees it, while
 * DecreaseCountOfTargetTraining lowers the live counts. A tutorial path builds short-wall slots
 * from given positions and spawns targets only on request.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mng_TargetTraining : MonoBehaviour {

	// Mng_TargetTraining is only an instance in stage of TargetTraining
	private static Mng_TargetTraining s_Instance = null;
	public static Mng_TargetTraining instance {
		get {
			// check!
			if(s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(Mng_TargetTraining)) as Mng_TargetTraining;
			}
			return s_Instance;
		}
	}

	//------------------------------------------------------------------------------
	private TrainingData trainingData;
	/// <summary>
	/// Gates FixedUpdate. Only InitTargetTraining sets it, so the tutorial setup never spawns on
	/// its own.
	/// </summary>
	private bool OnSpawner = false;

	public bool OnSpawnTargetTrainingFix = false;
	public bool OnSpawnTargetTrainingMoving = false;

	//------------------------------------------------------------------------------
	public int CountOfTargetTrainingFix;
	/// <summary>
	/// Live targets of each kind; a count at 0 lets CheckSpawnTargetTraining spawn a new batch.
	/// </summary>
	public int CountOfTargetTrainingMoving;
	/// <summary>
	/// One entry per wall slot; SpawnTargetTraining picks among these at random.
	/// </summary>
	public List<TargetTraningSpawnInfo> listTargetTraningSpawnInfo = new List<TargetTraningSpawnInfo>();

	//------------------------------------------------------------------------------
	public void Init() {
		this.OnSpawner = false;

		// Training
		this.OnSpawnTargetTrainingFix = false;
		this.OnSpawnTargetTrainingMoving = false;
		this.CountOfTargetTrainingFix = 0;
		this.CountOfTargetTrainingMoving = 0;
		// Clearing matters because both setup paths append slots without clearing the list first.
		this.listTargetTraningSpawnInfo.Clear();
	}

	//------------------------------------------------------------------------------
	public void InitMap(int TmpRemainCount, float MaxDistance, PlayType playType) {
		// RemainCountOfEnemies
		Mng_Spawner.instance.RemainCountOfEnemies = TmpRemainCount;
		Mng_Spawner.instance.RenewUIRemainEnemies();
	}
	
//------------------------------------------------------------------------------
	public void InitTargetTraining(TrainingData TmpTrainingData) {
		this.OnSpawner = true;

		this.trainingData = TmpTrainingData;

		// spawn wall
		if(trainingData.Fix_lines != null && trainingData.Fix_lines.Length > 0) {
			// Without positive min and max counts the walls are still built, but that kind never
			// spawns.
			if(trainingData.Fix_MinCount > 0 && trainingData.Fix_MaxCount > 0) {
				OnSpawnTargetTrainingFix = true;
			}
			CreateSpawnWalls(trainingData.Fix_lines, false);
		}

		if(trainingData.Move_lines != null && trainingData.Move_lines.Length > 0) {
			if(trainingData.Move_MinCount > 0 && trainingData.Move_MaxCount > 0) {
				OnSpawnTargetTrainingMoving = true;
			}
			CreateSpawnWalls(trainingData.Move_lines, true);
		}
	}

	//------------------------------------------------------------------------------
	public void InitTargetTrainingForTutorial(List<Vector3> listSpawnPos) {
		this.OnSpawner = false;

		// spawn wall
		if(listSpawnPos != null) {
			for(int i=0; i<listSpawnPos.Count; i++) {
				// XPos ct
				float fXPosCT = 9.8f;
				// x is scaled by 4.9, so an entry with x 0.5 yields a slot at x 2.45; y is always
				// 1 and z is kept.
				Vector3 tmpPos = new Vector3(listSpawnPos[i].x*(fXPosCT*0.5f), 1f, listSpawnPos[i].z);


				// config
				TargetTraningSpawnInfo tmpInfo = new TargetTraningSpawnInfo();
				tmpInfo.WallSize = TargetTrainingWallSize.Short;
				tmpInfo.SpawnPos = tmpPos;
				tmpInfo.IsMoving = false;
				// The slot records this position, while the wall object is placed 0.25 lower in z.
				listTargetTraningSpawnInfo.Add(tmpInfo);			

				// AddPos				
				tmpPos.z -= 0.25f;
				// Instantiate
				Mng_Pooling.instance.GetGameObject(PoolingListType.AIs, "training_objects", "Training_SpawnWall_Short", tmpPos, Quaternion.identity, false, false, false);
			}
		}
	}

	//------------------------------------------------------------------------------
	private void CreateSpawnWalls(float[] lines, bool IsMoving) {
		for(int i=0; i<lines.Length; i++) {
			// TargetTrainingWallSize
			TargetTrainingWallSize wallSize = TargetTrainingWallSize.Long;
			float fRandom = Random.Range(0f, 1f);
			if(IsMoving == false) {
				// Fixed walls use cumulative rates: with Short 0.3 and Middle 0.5, a draw of 0.6
				// gives Middle and 0.9 gives Long. Moving walls are never Short.
				if(fRandom <= trainingData.Fix_SpawnRate_Short)  {
					wallSize = TargetTrainingWallSize.Short;
				} else if(fRandom <= (trainingData.Fix_SpawnRate_Short + trainingData.Fix_SpawnRate_Middle))  {
					wallSize = TargetTrainingWallSize.Middle;
				} else {
					wallSize = TargetTrainingWallSize.Long;
				}
			} else {
				if(fRandom <= trainingData.Move_SpawnRate_Middle)  {
					wallSize = TargetTrainingWallSize.Middle;
				} else {
					wallSize = TargetTrainingWallSize.Long;
				}
			}

			// ApplyWallSizeData
			// XPos ct
			float fXPosCT = 11.5f;

			float WallSizeDamping = 0f;
			int SpawnWallCount = 1;
			string PfName = string.Empty;
			switch(wallSize) {
				case TargetTrainingWallSize.Short:
					WallSizeDamping = 1.7f;
					// The integer overload excludes the max, so Short lines get 2 or 3 walls and
					// Middle lines get 1 or 2.
					SpawnWallCount = Random.Range(2, 4);
					PfName = "Training_SpawnWall_Short";
					break;
				case TargetTrainingWallSize.Middle:
					WallSizeDamping = 5.2f;
					SpawnWallCount = Random.Range(1, 3);
					PfName = "Training_SpawnWall_Middle";
					break;
				case TargetTrainingWallSize.Long:
					WallSizeDamping = 11.5f;
					SpawnWallCount = 1;
					PfName = "Training_SpawnWall_Long";
					break;
			}

			// Width left for the wall's centre: Short 9.8, Middle 6.3, Long 0. The centre is drawn
			// within half of it, so Short walls stay within ±4.9.
			float fXPosRange = fXPosCT - WallSizeDamping;
			for(int wallIndex=0; wallIndex<SpawnWallCount; wallIndex++) {
				int trycount = 0;
				while(true) {
					Vector3 TmpWallSpawnPosToAdd = new Vector3(Random.Range(-1f, 1f) * (fXPosRange*0.5f), 1f, lines[i]);

					bool OnSpawn = true;
					// Long walls skip the overlap test and always land at x 0.
					if(fXPosRange > 0f) {
						for(int spawnIndex=0; spawnIndex<listTargetTraningSpawnInfo.Count; spawnIndex++) {
							if(TmpWallSpawnPosToAdd.z == listTargetTraningSpawnInfo[spawnIndex].SpawnPos.z) {
								// Distance
								if(Vector3.Distance(TmpWallSpawnPosToAdd, listTargetTraningSpawnInfo[spawnIndex].SpawnPos) < WallSizeDamping) {
									OnSpawn = false;
									break;
								}
							}
						}
					}
					
					trycount++;
					if(OnSpawn) {
						// config
						TargetTraningSpawnInfo tmpInfo = new TargetTraningSpawnInfo();
						tmpInfo.WallSize = wallSize;
						tmpInfo.SpawnPos = TmpWallSpawnPosToAdd;
						tmpInfo.IsMoving = IsMoving;
						listTargetTraningSpawnInfo.Add(tmpInfo);	

						// AddPos				
						TmpWallSpawnPosToAdd.z -= 0.25f;
						
						string resPath = "training_objects";
						Mng_Pooling.instance.GetGameObject(PoolingListType.AIs, resPath, PfName, TmpWallSpawnPosToAdd, Quaternion.identity, false, false, false);
						break;
					} else {
						// After 10 rejected draws the wall is dropped, so a line may get fewer
						// walls than SpawnWallCount.
						if(trycount >= 10)	break;
					}
				}
			}
		}
	}
			
	//------------------------------------------------------------------------------
	void FixedUpdate() {
		if(OnSpawner == false)	return;
		
		if(GameManager.gameState != GameState.Play)	return;
		
		// Check for Fixel - Target Training
		CheckSpawnTargetTraining();
	}

	//------------------------------------------------------------------------------
	private void CheckSpawnTargetTraining() {
		// Fixed one
		if(OnSpawnTargetTrainingFix && CountOfTargetTrainingFix <= 0) {
			// The +1 makes the max inclusive: min 2 and max 4 give 2, 3 or 4 targets.
			int count = UnityEngine.Random.Range(trainingData.Fix_MinCount, trainingData.Fix_MaxCount+1);
			// OptionValue carries the delay for fixed targets and the speed for moving ones.
			SpawnTargetTraining(false, count, trainingData.Fix_RateOfBig, trainingData.Fix_DelayTime);
		}

		// Moving one
		if(OnSpawnTargetTrainingMoving && CountOfTargetTrainingMoving <= 0) {
			int count = UnityEngine.Random.Range(trainingData.Move_MinCount, trainingData.Move_MaxCount+1);
			SpawnTargetTraining(true, count, trainingData.Move_RateOfBig, trainingData.Move_MovingSpeed);
		}

	}

	//------------------------------------------------------------------------------
	private void SpawnTargetTraining(bool IsMoving, int SpawnCount, float RateOfBig, float OptionValue) {
		for(int j=0; j<SpawnCount; j++) {
			int trycount = 0;
			while(true) {
				int SpawnIndex = UnityEngine.Random.Range(0, listTargetTraningSpawnInfo.Count);
				// A slot qualifies when its kind matches and no target holds it. After 10 failed
				// random picks this target is skipped, so a batch can be smaller; if nothing
				// spawned, the count stays 0 and the next FixedUpdate tries again.
				if(IsMoving == listTargetTraningSpawnInfo[SpawnIndex].IsMoving && listTargetTraningSpawnInfo[SpawnIndex].aiTargetTraining == null) {
					Vector3 tmpSpawnPos = listTargetTraningSpawnInfo[SpawnIndex].SpawnPos;
					Vector3 tmpEndPos = tmpSpawnPos;

					float fDir = 1f;
					if(IsMoving == false) {
						switch(listTargetTraningSpawnInfo[SpawnIndex].WallSize) {
						case TargetTrainingWallSize.Middle:
							// Fixed targets on Middle and Long walls get a random x offset of up
							// to ±2.1 or ±5.25; on Short walls they stay at the slot position.
							tmpSpawnPos.x += UnityEngine.Random.Range(-1f, 1f)*(4.2f*0.5f);
							break;
						case TargetTrainingWallSize.Long:
							tmpSpawnPos.x += UnityEngine.Random.Range(-1f, 1f)*(10.5f*0.5f);
							break;
						}
					} else {
						float RX_BasicWeight = 0f;
						switch(listTargetTraningSpawnInfo[SpawnIndex].WallSize) {
						case TargetTrainingWallSize.Middle:
							RX_BasicWeight = 2.1f;
							break;
						case TargetTrainingWallSize.Long:
							RX_BasicWeight = 5.25f;
							break;
						}

						if(UnityEngine.Random.Range(0f, 1f) <= 0.5f) {
							fDir = -1f;
						} else {
							fDir = 1f;
						}

						// Moving targets cross the wall: a Long wall at x 0 with fDir -1 starts
						// the target at x 5.25 and ends it at -5.25.
						tmpSpawnPos.x -= (RX_BasicWeight)*fDir;
						tmpEndPos.x += (RX_BasicWeight)*fDir;
					}
					
					bool OnBig = true;
					if(UnityEngine.Random.Range(0f, 1f) <= RateOfBig) {
						OnBig = true;
					} else {
						OnBig = false;
					}
					
					//포지션 값에 몬스터가 있다면 만들지 마라!!
					if(!IsMoving) {
						// The count rises before pooling and falls only through
						// DecreaseCountOfTargetTraining or Init.
						CountOfTargetTrainingFix++;
					} else {
						CountOfTargetTrainingMoving++;
					}
					AITargetTraining tmpAI = Mng_Pooling.instance.GetGameObject(PoolingListType.AIs, string.Empty, "AI_TargetTraining", tmpSpawnPos, Quaternion.identity, false, false, false).GetComponent<AITargetTraining>();
					if(tmpAI != null) {				
						// Init receives the slot index; the slot stays taken until RemoveInSpawner
						// clears it.
						tmpAI.Init(OnBig, SpawnIndex);
						if(IsMoving == false) {
							tmpAI.SetFix(OptionValue);
						} else {
							tmpAI.SetMove(OptionValue, fDir, tmpEndPos);
						}
						// save
						listTargetTraningSpawnInfo[SpawnIndex].aiTargetTraining = tmpAI;
					}

					break;
				}
				else {
					trycount++;
					if(trycount >= 10)	break;
				}
			}
		}
	}

	//------------------------------------------------------------------------------
	public void SpawnTargetForTutorial(int listIndex) {
		if(listIndex >= 0 && listIndex < listTargetTraningSpawnInfo.Count) {
			if(listTargetTraningSpawnInfo[listIndex].aiTargetTraining == null) {
				Vector3 tmpSpawnPos = listTargetTraningSpawnInfo[listIndex].SpawnPos;

				//포지션 값에 몬스터가 있다면 만들지 마라!!
				CountOfTargetTrainingFix++;
				
				AITargetTraining tmpAI = Mng_Pooling.instance.GetGameObject(PoolingListType.AIs, string.Empty, "AI_TargetTraining", tmpSpawnPos, Quaternion.identity, false, false, false).GetComponent<AITargetTraining>();
				if(tmpAI != null) {				
					// Tutorial targets are always big, get option value 0 and count as fixed.
					tmpAI.Init(true, listIndex);					
					tmpAI.SetFix(0f);

					// save
					listTargetTraningSpawnInfo[listIndex].aiTargetTraining = tmpAI;
				}
			}
		}
	}
	//------------------------------------------------------------------------------
	public void DecreaseCountOfTargetTraining(bool IsMoving) {
		if(!IsMoving) {
			CountOfTargetTrainingFix--;
			// Clamped so that surplus calls cannot leave the count below 0.
			if(CountOfTargetTrainingFix <= 0) {
				CountOfTargetTrainingFix = 0;
			}
		} else {
			CountOfTargetTrainingMoving--;
			if(CountOfTargetTrainingMoving <= 0) {
				CountOfTargetTrainingMoving = 0;
			}
		}
	}

	//------------------------------------------------------------------------------
	public void RemoveInSpawner(int TmpIndex) {
		// Out-of-range indices are ignored; a freed slot can be picked by the next batch.
		if(TmpIndex >= 0 && TmpIndex < listTargetTraningSpawnInfo.Count) {
			listTargetTraningSpawnInfo[TmpIndex].aiTargetTraining = null;
		}
	}


}
// public classs
[System.Serializable]
public class TargetTraningSpawnInfo {
	/// <summary>
	/// Slot position with the line's z, not the 0.25 shift used for the wall object.
	/// </summary>
	public Vector3 SpawnPos;
	public bool IsMoving = false;
	public TargetTrainingWallSize WallSize;

	/// <summary>
	/// Current target in this slot, null while the slot is free.
	/// </summary>
	public AITargetTraining aiTargetTraining = null;
}
