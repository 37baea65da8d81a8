/*
 * Picks and checks positions for AI units on one map from placed areas: spawn points, fight zones,
 * hide spots, sniper posts and bomber targets. Most kinds come as an enemy list and a my-team
 * list, and an IsEnemy flag chooses between them. Slot-like areas (sniper posts, hide spots and
 * bomber targets) carry an AIIndex, where -1 means free and any other value names the unit holding
 * it. Init clears every slot, GetSniperSpawnPos, GetHideArea and GetBombArea claim one, and the
 * Reset methods release it. Candidate points are drawn with GetRndPosInArea and retried up to a
 * fixed count, each snapped to collision through Mng_Spawner and screened by IsWalkablePos against
 * the Apex grid, while the choice of spawn area and sniper post also depends on the play type read
 * from Mng_Scenes.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapSection : MonoBehaviour {
	
	public PlayerPosition	playerPosition;
	public	bool	IsLeagueMap;
	
	public float	MaxDistanceOfCamera;
	public Apex.WorldGeometry.GridComponent		gridComponent;
	/// <summary>
	/// Holds one or two player markers; GetPlayersCenterPos averages exactly two and otherwise uses
	/// the first.
	/// </summary>
	public Transform[]	Tf_PlayerPos;
	public Transform	Tf_Parent_Area_Enemy_Spawn;
	public Transform	Tf_Parent_Area_Enemy_Fight;
	public Transform	Tf_Parent_Area_Enemy_Hide;
	public Transform	Tf_Parent_Area_Enemy_Sniper_Spawn;
	public Transform	Tf_Parent_Area_Enemy_Sniper_Fight;
	public Transform	Tf_Parent_Area_MyTeam_Spawn;
	public Transform	Tf_Parent_Area_MyTeam_Fight;
	public Transform	Tf_Parent_Area_MyTeam_Hide;
	public Transform	Tf_Parent_Area_EnemyBomber_Target;
	public Transform	Tf_Parent_Area_BombObject_Spawn;
	public Transform	Tf_Parent_Area_SaveObject_Spawn;
	public Transform	Tf_Parent_Area_Barrel_Spawn;
	public float		LimitRotLeft = 315;
	public float		LimitRotRight = 45;
	public float		LimitRotUp = 320;
	public float		LimitRotDown = 50;
	public float		MinHeightHelicopter = 50;
	
	/// <summary>
	/// Each enemy/my-team pair is selected by IsEnemy: the plain list when true, the myteam list
	/// when false.
	/// </summary>
	public List<MapArea>	spawnArea = new List<MapArea>();
	public List<MapArea>	fightArea = new List<MapArea>();
	/// <summary>
	/// In the AIArea and SniperArea lists AIIndex is the occupancy mark: -1 for free, otherwise the
	/// unit holding the slot.
	/// </summary>
	public List<AIArea>		hideArea = new List<AIArea>();
	public List<SniperArea>	sniperArea = new List<SniperArea>();
	public List<MapArea>	myteamspawnArea = new List<MapArea>();
	public List<MapArea>	myteamfightArea = new List<MapArea>();
	public List<AIArea>		myteamhideArea = new List<AIArea>();
	public List<AIArea>		bomberTargetArea = new List<AIArea>();
	public List<Transform>	Tf_BombObjects = new List<Transform>();
	public List<Transform>	Tf_SaveObjects = new List<Transform>();
	public List<Transform>	Tf_Barrels = new List<Transform>();

	//----------------------------------------------------------------------------------------------------
	public Vector3	GetPlayersCenterPos(){
		// Lerp at 0.5 is the midpoint, so markers at (0,0,0) and (4,0,2) give (2,0,1); any other
		// marker count falls back to marker 0.
		if( Tf_PlayerPos.Length == 2 ){
			return Vector3.Lerp( Tf_PlayerPos[0].position, Tf_PlayerPos[1].position, 0.5f );
		}
		else{
			return Tf_PlayerPos[0].position;
		}
	}
	
	//----------------------------------------------------------------------------------------------------
	public void	Init(){
		// Frees every occupancy slot by setting AIIndex to -1, so it must run before any claim;
		// the MapArea lists carry no occupancy and are left alone.
		if( sniperArea != null ){
			for( int i = 0; i < sniperArea.Count; i ++ ){
				sniperArea[i].AIIndex = -1;
			}
		}
		
		if( hideArea != null ){
			for( int i = 0; i < hideArea.Count; i ++ ){
				hideArea[i].AIIndex = -1;	
			}
		}
		
		if( bomberTargetArea != null ){
			for( int i = 0; i < bomberTargetArea.Count; i ++ ){
				bomberTargetArea[i].AIIndex = -1;	
			}
		}
		
		if( myteamhideArea != null ){
			for( int i = 0; i < myteamhideArea.Count; i ++ ){
				myteamhideArea[i].AIIndex = -1;	
			}
		}
	}
	
	//----------------------------------------------------------------------------------------------------
	public Vector3 GetSpawnPosOnGround( ref int TmpIndex, bool IsEnemy, int TmpGroupIndex = -1 ){
		List<MapArea> tmpArea = null;
		if( IsEnemy ){
			tmpArea = spawnArea;
		}
		else{
			tmpArea = myteamspawnArea;
		}
		if( tmpArea != null && tmpArea.Count > 0 ){
			switch( Mng_Scenes.instance.playData.playType ){
				case PlayType.Training:
					{
						// Check whether trining spawn area exist
						List<int> indexList = new List<int>();
						for( int i = 0; i < tmpArea.Count; i ++ ){
							if( tmpArea[i].OnTraining ){
								indexList.Add( i );
							}
						}
						
						if( indexList.Count > 0 ){
							TmpIndex = indexList[ Random.Range( 0, indexList.Count ) ];
						}
					}
					break;
				case PlayType.Zombie:
					{
						// Check whether zombie spawn area exist
						List<int> indexList = new List<int>();
						for( int i = 0; i < tmpArea.Count; i ++ ){
							if( tmpArea[i].OnZombie ){
								indexList.Add( i );
							}
						}
						
						if( indexList.Count > 0 ){
							TmpIndex = indexList[ Random.Range( 0, indexList.Count ) ];
						}
					}
					break;
				default:
					{
						if( TmpGroupIndex >= 0 ){
							List<int> indexList = new List<int>();
							for( int i = 0; i < tmpArea.Count; i ++ ){
								if( tmpArea[i].GroupIndex != null && tmpArea[i].GroupIndex.Count > 0 ){
									for( int j = 0; j < tmpArea[i].GroupIndex.Count; j ++ ){
										if( tmpArea[i].GroupIndex[j] == TmpGroupIndex ){
											indexList.Add( i );
											break;
										}
									}
								}
							}
							if( indexList.Count > 0 ){
								TmpIndex = indexList[ Random.Range( 0, indexList.Count ) ];
							}
						}
					}
					break;
			}
		}
		
		// An index still out of range, such as the default -1, is replaced by a uniformly random
		// area.
		if( TmpIndex < 0 || TmpIndex >= tmpArea.Count ){
			TmpIndex = Random.Range( 0, tmpArea.Count );	
		}
	
		Vector3 Pos = Vector3.zero;
		int tryCount = 0;
		// The first try uses the area's own origin and bumps tryCount there and again at the
		// loop's end. Traced: the origin at tryCount 0, then random points at 2 through 24, 24
		// candidates in all; if none passes, the last candidate is returned as it stands.
		do{
			if( tryCount == 0 ){
				// try to spawn in its near position
				Pos = tmpArea[ TmpIndex ].TfMy.position;	
				tryCount ++;
			}
			else{
				Pos = tmpArea[ TmpIndex ].GetRndPosInArea();
			}
			// A candidate is accepted only if it snaps to Ground, its grid cell is walkable, and a
			// 0.35 radius sphere centred 1.05 above it touches nothing on the enemy layer.
			if( Mng_Spawner.instance.ConvertToCollisionPos( "Ground", ref Pos, 100, true ) ){
				if( IsWalkablePos( Pos ) ){
				
					if( !Physics.CheckSphere( Pos + new Vector3( 0, 1.05f, 0 ), 0.35f, (int)Mng_Effect.instance.layerEnemies ) ){
						break;
					}
				}
			}
			tryCount ++;
			if( tryCount >= 25 ){
				break;
			}
		}while( true );
		return Pos;
	}
	
	//----------------------------------------------------------------------------------------------------
	public Vector3	GetNearSpawnPosOnGround( bool IsEnemy, Vector3 currentPos ){
		Vector3 tmpPos = currentPos;
		List<MapArea> tmpArea = null;
		if( IsEnemy ){
			tmpArea = spawnArea;
		}
		else{
			tmpArea = myteamspawnArea;
		}
		if( tmpArea != null ){
			int minIndex = 0;
			if( tmpArea.Count > 0 ){
				float	MinDis = Vector3.Distance( currentPos, tmpArea[minIndex].TfMy.position );
				for( int i = 1; i < tmpArea.Count; i ++ ){
					// Strict less-than keeps the earlier area when distances tie.
					if( Vector3.Distance( currentPos, tmpArea[i].TfMy.position ) < MinDis ){
						minIndex = i;
						MinDis = Vector3.Distance( currentPos, tmpArea[minIndex].TfMy.position );
					}
				}
			}
			
			tmpPos = tmpArea[minIndex].GetRndPosInArea();
		}
		return tmpPos;
	}

	//----------------------------------------------------------------------------------------------------
	public int GetFightAreaIndex( Vector3 TmpPos, bool IsEnemy ){
		int result = -1;
		List<MapArea> tmpArea = null;
		if( IsEnemy ){
			tmpArea = fightArea;
		}
		else{
			tmpArea = myteamfightArea;
		}
		if( tmpArea != null ){
			for( int i = 0; i < tmpArea.Count; i ++ ){
				if( tmpArea[i].IsInside( TmpPos ) ){
					result = i;
					break;	
				}
			}
		}
		return result;
	}
	
	//----------------------------------------------------------------------------------------------------
	public bool IsInFightArea( Vector3 currentPos, bool OnRooftop, bool IsEnemy = false ){
		bool result = false;
		if( !OnRooftop ){
			result = IsInNormalFightArea( currentPos, IsEnemy );
		}
		else{
			result = IsInSniperFightArea( currentPos );
		}
		return result;
	}
	
	//----------------------------------------------------------------------------------------------------
	public bool IsInNormalFightArea( Vector3 currentPos, bool IsEnemy ){
		bool result = false;
		List<MapArea> tmpArea = null;
		if( IsEnemy ){
			tmpArea = fightArea;
		}
		else{
			tmpArea = myteamfightArea;
		}
		if( tmpArea != null ){
			for( int i = 0; i < tmpArea.Count; i ++ ){
				if( tmpArea[i] != null && tmpArea[i].IsInside( currentPos ) ){
					result = true;
					break;	
				}
			}
		}
		else{
			// A null list means no fight zones are set, so every position counts as inside; an
			// empty list instead gives false.
			result = true;
		}
		return result;
	}
	
	//----------------------------------------------------------------------------------------------------
	public Vector3 GetRndFightPos( bool IsEnemy, int FightIndex, Vector3 currentPos = default(Vector3), bool CheckCanAimPlayer = false ){
		Vector3 Pos	= Vector3.zero;
		List<MapArea> tmpArea = null;
		if( IsEnemy ){
			tmpArea = fightArea;
		}
		else{
			tmpArea = myteamfightArea;
		}
		MapArea area = null;
		if( FightIndex >= 0 && FightIndex < tmpArea.Count ){
			area = tmpArea[FightIndex];
		}
		if( area == null ){
			int minIndex = 0;
			if( tmpArea.Count > 0 ){
				float	MinDis = Vector3.Distance( currentPos, tmpArea[minIndex].TfMy.position );
				for( int i = 1; i < tmpArea.Count; i ++ ){
					if( Vector3.Distance( currentPos, tmpArea[i].TfMy.position ) < MinDis ){
						minIndex = i;
						MinDis = Vector3.Distance( currentPos, tmpArea[minIndex].TfMy.position );
					}
				}
			}
			area = tmpArea[minIndex];
		}
		
		int tryCount = 0;
		int tryLimit = 25;
		do{
			Pos = area.GetRndPosInArea();
			if( Mng_Spawner.instance.ConvertToCollisionPos( "Ground", ref Pos, 100, true ) ){
				if( IsWalkablePos( Pos ) ){
					
					// A point is accepted only when it snaps to ground, is walkable, has no
					// enemy-layer collider in the sphere, CheckCanAimPlayer is set, and a ray from
					// 2.1 above it toward 1.575 above the player hits no normal wall. After 25
					// rejections the last candidate is returned.
					if( !Physics.CheckSphere( Pos + new Vector3( 0, 1.05f, 0 ), 0.35f, (int)Mng_Effect.instance.layerEnemies ) && CheckCanAimPlayer ){
						Vector3 HeightUpPos = Pos;
						HeightUpPos.y += 2.1f;
						// Only players[0] is used as the aim target.
						Vector3 playerCenterPos = Mng_Players.instance.players[0].TfMy.position;
						playerCenterPos.y += 1.575f;
						Vector3 playerDirect = ( playerCenterPos - HeightUpPos ).normalized;
						RaycastHit _hit;
						if( !Physics.Raycast( HeightUpPos, playerDirect, out _hit, Mathf.Infinity, (int)Mng_Effect.instance.layerNormalWall ) ){
							break;
						}
					}
				}
			}
			tryCount ++;
			if( tryCount >= tryLimit ){
				break;
			}
		}while( true );
		
		return Pos;
	}
	
	//----------------------------------------------------------------------------------------------------
	public int IsAvailableSniper( int TmpIndex, int TmpGroupIndex = -1 ){
		int result = -1;
		if( sniperArea != null && sniperArea.Count > 0 ){
			switch( Mng_Scenes.instance.playData.playType ){
				case PlayType.Training:
					{
						// Check whether trining spawn area exist
						List<int> indexList = new List<int>();
						for( int i = 0; i < sniperArea.Count; i ++ ){
							if( sniperArea[i].OnTraining && sniperArea[i].AIIndex < 0 ){
								indexList.Add( i );
							}
						}
						
						if( indexList.Count > 0 ){
							TmpIndex = indexList[ Random.Range( 0, indexList.Count ) ];
						}
					}
					break;
				case PlayType.Zombie:
					{
						// Check whether zombie spawn area exist
						List<int> indexList = new List<int>();
						for( int i = 0; i < sniperArea.Count; i ++ ){
							if( sniperArea[i].OnZombie && sniperArea[i].AIIndex < 0 ){
								indexList.Add( i );
							}
						}
						
						if( indexList.Count > 0 ){
							TmpIndex = indexList[ Random.Range( 0, indexList.Count ) ];
						}
					}
					break;
				default:
					{
						if( TmpGroupIndex >= 0 ){
							List<int> indexList = new List<int>();
							for( int i = 0; i < sniperArea.Count; i ++ ){
								if( sniperArea[i].AIIndex >= 0 ){
									continue;	
								}
								if( sniperArea[i].spawnArea.GroupIndex != null && sniperArea[i].spawnArea.GroupIndex.Count > 0 ){
									for( int j = 0; j < sniperArea[i].spawnArea.GroupIndex.Count; j ++ ){
										if( sniperArea[i].spawnArea.GroupIndex[j] == TmpGroupIndex ){
											indexList.Add( i );
											break;
										}
									}
								}
							}
							
							if( indexList.Count > 0 ){
								TmpIndex = indexList[ Random.Range( 0, indexList.Count ) ];
							}
						}
					}
					break;
			}
			
			// The preferred or filtered index is kept only if still free. Otherwise any free post
			// is drawn at random, and -1 comes back only when every post is taken or the list is
			// empty. Example: with posts 0 to 3, posts 1 and 3 taken, preference 1 and no mode
			// filter matching, the result is 0 or 2 with even odds.
			if( TmpIndex >= 0 && TmpIndex < sniperArea.Count && sniperArea[TmpIndex].AIIndex < 0 ){
				result = TmpIndex;
			}
			
			if( result < 0 ){
				List<int> indexList = new List<int>();
				if( sniperArea != null && sniperArea.Count > 0 ){
					for( int i = 0; i < sniperArea.Count; i ++ ){
						if( sniperArea[i].AIIndex < 0 ){
							indexList.Add( i );		
						}
					}
				}
				if( indexList.Count > 0 ){
					result = indexList[ Random.Range( 0, indexList.Count ) ];	
				}
			}
		}
		return result;
	}
	
	//----------------------------------------------------------------------------------------------------
	public int GetMySniperAreaIndex( int AIIndex ){
		int result = -1;
		if( sniperArea != null && sniperArea.Count > 0 ){
			for( int i = 0; i < sniperArea.Count; i ++ ){
				if( sniperArea[i].AIIndex == AIIndex ){
					result = i;
					break;	
				}
			}
		}
		return result;
	}
	
	//----------------------------------------------------------------------------------------------------
	public Vector3	GetSniperSpawnPos( int areaIndex, int AIIndex ){
		sniperArea[areaIndex].AIIndex = AIIndex;
		Vector3 TmpPos	= Vector3.zero;
		int tryCount = 0;
		do{
			// Up to 25 random points in the post's spawn area, each snapped to Ground with 1.0 and
			// false rather than the 100 and true used for ground spawns. The first successful snap
			// wins; otherwise the last point is returned.
			TmpPos = sniperArea[areaIndex].spawnArea.GetRndPosInArea();
			if( Mng_Spawner.instance.ConvertToCollisionPos( "Ground", ref TmpPos, 1.0f, false ) ){
				break;
			}
			tryCount ++;
			if( tryCount >= 25 ){
				break;	
			}
		}while( true );
		return TmpPos;
	}
	
	//----------------------------------------------------------------------------------------------------
	public Vector3	GetSniperFightPos( int AIIndex, Vector3 currentPos ){
		int areaIndex = -1;
		if( sniperArea != null && sniperArea.Count > 0 ){
			for( int i = 0; i < sniperArea.Count; i ++ ){
				if( AIIndex == sniperArea[i].AIIndex ){
					areaIndex = i;
					break;	
				}
			}
		}
		
		Vector3 tmpPos = currentPos;
		if( areaIndex >= 0 ){
			tmpPos = sniperArea[areaIndex].fightArea.GetRndPosInArea();
			Mng_Spawner.instance.ConvertToCollisionPos( "Ground", ref tmpPos, 1.0f, false );
		}
		
		return tmpPos;
	}
	
	//----------------------------------------------------------------------------------------------------
	public bool IsInSniperFightArea( Vector3 currentPos ){
		bool result = false;
		if( sniperArea != null ){
			for( int i = 0; i < sniperArea.Count; i ++ ){
				if( sniperArea[i] != null && sniperArea[i].fightArea.IsInside( currentPos ) ){
					result = true;
					break;	
				}
			}
		}
		else{
			result = true;	
		}
		return result;
	}
	
	//----------------------------------------------------------------------------------------------------
	public void ResetMySniperArea( int AIIndex ){
		if( sniperArea != null && sniperArea.Count > 0 ){
			for( int i = 0; i < sniperArea.Count; i ++ ){
				if( sniperArea[i] != null && AIIndex == sniperArea[i].AIIndex ){
					sniperArea[i].AIIndex = -1;
					break;	
				}
			}
		}
	}
	
	//----------------------------------------------------------------------------------------------------
	public int GeyMyHidePosIndex( int AIIndex, bool IsEnemy ){
		int areaIndex = -1;
		List<AIArea> tmpArea = null;
		if( IsEnemy ){
			tmpArea = hideArea;
		}
		else{
			tmpArea = myteamhideArea;
		}
		if( tmpArea != null && tmpArea.Count > 0 ){
			for( int i = 0; i < tmpArea.Count; i ++ ){
				if( tmpArea[i] != null && AIIndex == tmpArea[i].AIIndex ){
					areaIndex = i;
					break;	
				}
			}
		}
		
		return areaIndex;
	}
	
	//----------------------------------------------------------------------------------------------------
	public void ResetMyHidePosIndex( int areaIndex, bool IsEnemy ){
		if( IsEnemy && hideArea != null ){
			if( areaIndex >= 0 && areaIndex < hideArea.Count ){
				hideArea[areaIndex].AIIndex = -1;
			}
		}
		
		if( !IsEnemy && myteamhideArea != null ){
			if( areaIndex >= 0 && areaIndex < myteamhideArea.Count ){
				myteamhideArea[areaIndex].AIIndex = -1;
			}
		}
	}
		
	//----------------------------------------------------------------------------------------------------
	public bool IsAvailableHidePos( int TargetAreaIndex, bool IsEnemy ){
		bool result = false;
		List<AIArea> tmpArea = null;
		if( IsEnemy ){
			tmpArea = hideArea;
		}
		else{
			tmpArea = myteamhideArea;
		}
		if( tmpArea != null && tmpArea.Count > 0 ){
			if( TargetAreaIndex >= 0 && TargetAreaIndex < tmpArea.Count && tmpArea[TargetAreaIndex].AIIndex < 0 ){
				result = true;
			}
		}
		return result;
	}
	
	//----------------------------------------------------------------------------------------------------
	public int IsAvailableHidePos( Vector3 currentPos, List<int> listIgnoreList, bool IsEnemy ){
		int result = -1;
		List<AIArea> tmpArea = null;
		if( IsEnemy ){
			tmpArea = hideArea;
		}
		else{
			tmpArea = myteamhideArea;
		}
		if( tmpArea != null && tmpArea.Count > 0 ){
			List<int> availableList = new List<int>();
			for( int i = 0; i < tmpArea.Count; i ++ ){
				if( tmpArea[i] != null && tmpArea[i].AIIndex < 0 && Vector3.Distance( currentPos, tmpArea[i].Area.TfMy.position ) <= 30 ){
					bool normalList = true;
					if( normalList ){
						if( listIgnoreList != null && listIgnoreList.Count > 0 ){
							for( int j = 0; j < listIgnoreList.Count; j ++ ){
								if( i == listIgnoreList[j] ){
									normalList = false;
									break;	
								}
							}
						}
					}
					if( normalList ){
						availableList.Add( i );
					}
				}
			}
			
			if( availableList.Count > 0 ){
				int TmpIndex = 0;
				// Example: free candidates 2 at 12 units and 5 at 8 units give 5; on equal
				// distance the earlier candidate wins.
				float MinDist = Vector3.Distance( currentPos, tmpArea[availableList[TmpIndex]].Area.TfMy.position );
				for( int i = 1; i < availableList.Count; i ++ ){
					if( Vector3.Distance( currentPos, tmpArea[availableList[i]].Area.TfMy.position ) < MinDist ){
						TmpIndex = i;
						MinDist = Vector3.Distance( currentPos, tmpArea[availableList[i]].Area.TfMy.position );
					}
				}
				result = availableList[TmpIndex];
			}
		}
		return result;
	}
	
	//----------------------------------------------------------------------------------------------------
	public Vector3	GetHideArea( Vector3 currentPos, int areaIndex, int AIIndex, bool IsEnemy ){
		Vector3 TmpPos = currentPos;
		List<AIArea> tmpArea = null;
		if( IsEnemy ){
			tmpArea = hideArea;
		}
		else{
			tmpArea = myteamhideArea;
		}
		if( tmpArea != null ){
			if( areaIndex >= 0 && areaIndex < tmpArea.Count ){
				tmpArea[areaIndex].AIIndex = AIIndex;
				TmpPos = tmpArea[areaIndex].Area.TfMy.position;
				Mng_Spawner.instance.ConvertToCollisionPos( "", ref TmpPos, 1.0f, true );
			}
		}
		return TmpPos;
	}
	
	//----------------------------------------------------------------------------------------------------
	public void	ResetMyHideArea( int AIIndex, bool IsEnemy ){
		List<AIArea> tmpArea = null;
		if( IsEnemy ){
			tmpArea = hideArea;
		}
		else{
			tmpArea = myteamhideArea;
		}
		if( tmpArea != null && tmpArea.Count > 0 ){
			for( int i = 0; i < tmpArea.Count; i ++ ){
				if( tmpArea[i] != null && AIIndex == tmpArea[i].AIIndex ){
					tmpArea[i].AIIndex = -1;
					break;	
				}
			}
		}
	}
	
	//----------------------------------------------------------------------------------------------------
	public int IsAvailableBombPos( Vector3 currentPos, int TmpIndex ){
		int result = -1;
		if( bomberTargetArea != null && bomberTargetArea.Count > 0 ){
			if( TmpIndex >= 0 && TmpIndex < bomberTargetArea.Count && bomberTargetArea[TmpIndex].AIIndex < 0 ){
				result = TmpIndex;
			}
			
			if( result < 0 ){
				List<int> availableList = new List<int>();
				for( int i = 0; i < bomberTargetArea.Count; i ++ ){
					if( bomberTargetArea[i] != null && bomberTargetArea[i].AIIndex < 0 ){
						availableList.Add( i );
					}
				}
				
				if( availableList.Count > 0 ){
					int index = 0;
					float MinDist = Vector3.Distance( currentPos, bomberTargetArea[availableList[index]].Area.TfMy.position );
					for( int i = 1; i < availableList.Count; i ++ ){
						if( Vector3.Distance( currentPos, bomberTargetArea[availableList[i]].Area.TfMy.position ) < MinDist ){
							index = i;
							MinDist = Vector3.Distance( currentPos, bomberTargetArea[availableList[i]].Area.TfMy.position );	
						}
					}
					result = availableList[index];
				}
			}
		}
		return result;
	}
	
	//----------------------------------------------------------------------------------------------------
	public Vector3	GetBombArea( Vector3 currentPos, int areaIndex, int AIIndex ){
		Vector3 TmpPos = currentPos;
		if( bomberTargetArea != null && areaIndex >= 0 && areaIndex < bomberTargetArea.Count ){
			bomberTargetArea[areaIndex].AIIndex = AIIndex;
			TmpPos = bomberTargetArea[areaIndex].Area.TfMy.position;
			Mng_Spawner.instance.ConvertToCollisionPos( "", ref TmpPos, 1.0f, true );
		}
		return TmpPos;
	}
	
	//----------------------------------------------------------------------------------------------------
	public void	ResetMyBombArea( int AIIndex ){
		if( bomberTargetArea != null && bomberTargetArea.Count > 0 ){
			for( int i = 0; i < bomberTargetArea.Count; i ++ ){
				if( bomberTargetArea[i] != null && AIIndex == bomberTargetArea[i].AIIndex ){
					bomberTargetArea[i].AIIndex = -1;
					break;	
				}
			}
		}
	}

	//----------------------------------------------------------------------------------------------------
	public bool IsWalkablePos( Vector3 TmpPos ){
		bool result = false;
		// Gives false when no grid is assigned or when GetCell throws; otherwise returns the
		// cell's IsWalkableToAll answer.
		if( gridComponent != null ){
			Apex.WorldGeometry.Cell cell;
			try{
				cell = gridComponent.grid.GetCell( TmpPos );
				result = cell.IsWalkableToAll();
			}
			catch{
				result = false;
			}
		}
		return result;
	}
	
	//----------------------------------------------------------------------------------------------------
	public Vector3 GetPosAround( Vector3 TargetPos, float TmpRadius ){
		
		// Picks a walkable ground point near TargetPos but at least EnemyRadius (0.875) away
		// horizontally; the search radius is raised to at least half of that, 0.4375.
		float EnemyRadius = 0.875f;
		if( TmpRadius < EnemyRadius * 0.5f ){
			TmpRadius = EnemyRadius * 0.5f;
		}
		
		Vector3 Pos = TargetPos;
		int tryCount = 0;
		do{
			Vector2 rnd = Random.insideUnitCircle * TmpRadius;
			Pos = TargetPos;
			Pos.x += rnd.x;
			Pos.z += rnd.y;
			// Pos keeps TargetPos's y here, so this distance is horizontal. A passing offset is
			// then cast from height 100 straight down, and the hit must be tagged Ground, lie
			// within 1 unit of TargetPos's height and be walkable. Example: with TmpRadius 2,
			// offsets between 0.875 and 2 can pass.
			if( Vector3.Distance( TargetPos, Pos ) >= EnemyRadius ){
				Pos.y = 100;
				RaycastHit _hit;
				if( Physics.Raycast( Pos, Vector3.down, out _hit, Mathf.Infinity ) ){
					if( _hit.collider.CompareTag("Ground") ){
						if( Mathf.Abs( TargetPos.y - _hit.point.y ) < 1 ){
							if( IsWalkablePos( _hit.point ) ){
								Pos = _hit.point;
								break;	
							}
						}
					}
				}
			}
			tryCount ++;
			// After more than 25 tries, the loop also ends as soon as the current candidate is
			// walkable, even if it still carries the height of 100 set above.
			if( tryCount > 25 && IsWalkablePos(Pos) ){
				break;	
			}
		}while( true );
		return Pos;
	}
}
