/*
 * Runs the loading screen that builds a play session in stages. Start picks the single or league
 * layout; for a league it also fills the entry-fee labels and spawns hidden coin sprites. It then
 * shows a tip, starts LoadPlaySceneInCoroutine and keeps this object alive across scene loads. The
 * coroutine loads the Play scene, resolves the map from the play data and loads its scene from an
 * asset bundle, and calls GameManager's setup steps in a fixed order, each paired with a
 * progress-bar step it waits out. League runs then animate the coin transfer, other modes wait for
 * a touch, and the game scene starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Mng_LoadingSceneToPlay : Mng_LoadingParent
{
	/// <summary>
	/// Seconds the whole league coin transfer takes; FlyingAnimRate is the share of it a single
	/// coin spends flying, 2.0 × 0.33 = 0.66 s.
	/// </summary>
	public const float CoinTotalAnimTime = 2.0f;
	public const float FlyingAnimRate = 0.33f;

	public GameObject UI_Single;
	public GameObject UI_League;
	public PackedSprite Prefab_LeaguePoint;
	public UI_Price[] UI_Price_EntryFee;
	public PackedSprite[] PS_EntryFee;
	public PackedSprite PS_Prize;
	public UnityText UT_Prize;

	public PreviewUser previewMy;
	public PreviewUser previewOther;
	
	public UnityText UT_Tip;
	public GameObject GO_Tip;
	public Transform Tf_SpawnPosTip;
	
	/// <summary>
	/// Entry fee read once in Start and reused by the coin animation, which counts it down to zero
	/// and the prize up to twice it.
	/// </summary>
	private int EntryFee;
	public List<CoinAnimation> listCoinAnimation = new List<CoinAnimation>();
	
	private static Mng_LoadingSceneToPlay s_Instance = null;
	static public Mng_LoadingSceneToPlay instance {
		get {
			if( s_Instance == null ){
				s_Instance = FindObjectOfType( typeof(Mng_LoadingSceneToPlay) ) as Mng_LoadingSceneToPlay;
			}
			return s_Instance;
		}
	}
	
	void OnApplicationQuit()
	{
		s_Instance = null;
	}
	
	void Start ()
	{
		Init();

		if( Mng_Scenes.instance.playData.playType != PlayType.League ){
			UI_Single.SetActive( true );
			UI_League.SetActive( false );
		}else{
			UI_Single.SetActive( false );
			UI_League.SetActive( true );

			previewMy.Renew( Mng_Scenes.instance.playData.MyUserPlayData, true );
			previewOther.Renew( Mng_Scenes.instance.playData.OtherUserPlayData, true );

			UT_LoadingMessage.Text = Localization.instance.Get( "Msg_Loading_Wait" );

			UT_Prize.Text = "0";
			UT_Prize.Color = new Color( 1f, 1f, 1f, 0f );
			PS_Prize.Color = new Color( 1f, 1f, 1f, 0f );
			
			EntryFee = Mng_Scenes.instance.playData.LeagueEntryFee.get();
			for( int i=0; i<UI_Price_EntryFee.Length; i++ ){
				UI_Price_EntryFee[ i ].Text = EntryFee.ToString( "N0" );
			}
			
			// One coin per fee unit, capped at 100 per price label; a fee of 250 gives 100 coins
			// from each of the two labels, 200 in all.
			int TmpMaxCount = Mng_Scenes.instance.playData.LeagueEntryFee.get();
			if( TmpMaxCount >= 100 ){ TmpMaxCount = 100; }
			Vector3 TmpTargetPos = PS_Prize.transform.position;
			// The loop runs for indices 0 and 1, so UI_Price_EntryFee needs at least two entries;
			// coins fly from each label to a random point within 45 units of the prize sprite.
			for( int y=0; y<2; y++ ){
				Color TmpColor = Color.white;
				TmpColor.a = 0f;

				Vector3 TmpStartPos = UI_Price_EntryFee[ y ].transform.position;
				// Start and target share this z, pulled 5 units in front of the label, so the
				// coins travel in a flat plane.
				TmpStartPos.z -= 5f;
				TmpTargetPos.z = TmpStartPos.z;

				for( int i=0; i<TmpMaxCount; i++ ){
					Vector3 spawnPos = TmpStartPos;
					Vector2 TmpCircle = UnityEngine.Random.insideUnitCircle * 45f;
					Vector3 targetPos = TmpTargetPos;
					targetPos.x += TmpCircle.x;
					targetPos.y += TmpCircle.y;
					PackedSprite PS = (PackedSprite)Instantiate( Prefab_LeaguePoint, spawnPos, Quaternion.identity );
					if( PS != null ){
						PS.Color = TmpColor;
						PS.transform.parent = this.transform;
						PS.transform.eulerAngles = new Vector3( 0f, 0f, UnityEngine.Random.Range( 0f, 360f ) );
						
						// Start times fall in 0 to 2.0 × (1 − 0.33) = 1.34 s, so a coin that
						// starts last and flies 0.66 s still ends by the 2.0 s total.
						float TmpStartTime = CoinTotalAnimTime * UnityEngine.Random.Range( 0f, 1f - FlyingAnimRate );
						CoinAnimation TmpCA = new CoinAnimation( PS, TmpStartTime, spawnPos, targetPos );
						listCoinAnimation.Add( TmpCA );
					}
				}
			}
		}
		// The template is hidden only after all clones are made, so the clones keep the prefab's
		// active state while the template itself stays out of view.
		Prefab_LeaguePoint.gameObject.SetActive( false );

		ShowTip();

		StartCoroutine( LoadPlaySceneInCoroutine() );

		// Keeps this object and its coroutine alive through the single-mode map load below; the
		// coroutine destroys it at the end.
		DontDestroyOnLoad( gameObject );
	}

	public IEnumerator LoadPlaySceneInCoroutine(){
		if( Mng_Scenes.instance.playData.playType != PlayType.League ){
			UT_LoadingMessage.Text = string.Empty;
		}
		UIManager.instance.LockInput();

		if( Mng_Scenes.instance != null ){
			yield return StartCoroutine( Mng_Scenes.instance.HideBlockInCoroutine() );
		}
		AManager.instance.CleanMemory();
		
		// Each stage starts a progress-bar step of random size and duration, and the following
		// wait loop also requires OnUpdatePrgBar to be false, so the bar finishes its step before
		// the next stage begins.
		StartCoroutine( UpdatePrgBarInCoroutine( Random.Range( 0.1f, 0.15f ), Random.Range( 0.05f, 0.1f ) ) );
		
		// The Play scene is loaded additively, and the loop below waits until it is done and
		// GameManager exists before Reset is called on it.
		AsyncOperation asyncGame = Mng_Scenes.instance.LoadSceneAsync( SceneType.Play, UnityEngine.SceneManagement.LoadSceneMode.Additive );

		while(true){
			if( ( OnUpdatePrgBar == false )
				 && ( asyncGame == null || asyncGame.isDone == true )
				 && ( GameManager.instance != null ) ){
				break;
			}
			yield return new WaitForFixedUpdate();
		}

		GameManager.instance.Reset();
		yield return new WaitForFixedUpdate();
		
		StartCoroutine( UpdatePrgBarInCoroutine( Random.Range( 0.1f, 0.15f ), Random.Range( 0.05f, 0.1f ) ) );

		// Reset to 0 so modes that never set it, such as Zombie, start from the first index;
		// Zombie also keeps whatever mapType the play data already holds.
		Mng_Scenes.instance.playData.mapIndex = 0;
		switch( Mng_Scenes.instance.playData.playType ){
		case PlayType.Mission:
		case PlayType.RankEpisode:
			Mng_Scenes.instance.playData.mapType = CVStage.GetMapTypeInMission( Mng_Scenes.instance.playData.EpisodeIndex.get() );
			Mng_Scenes.instance.playData.mapIndex = CVStage.GetMapIndexInMission( Mng_Scenes.instance.playData.EpisodeIndex.get(), Mng_Scenes.instance.playData.StageIndex.get() );
			break;
		case PlayType.Training:
			TrainingType TmpTType = TrainingType.TrainingCenter;
			
			int EpisodeIndex = Mng_Scenes.instance.playData.EpisodeIndex.get();
			int StageIndex = 0;
			// An episode before NextEpisode uses its last stage, the current episode uses
			// NextStage, and a later episode keeps stage 0.
			if( EpisodeIndex < GameData.user.NextEpisode.get() ){
				StageIndex = CV.GetCountOfStage( EpisodeIndex ) - 1;
			}else if( EpisodeIndex == GameData.user.NextEpisode.get() ){
				StageIndex = GameData.user.NextStage.get();
			}
			Mng_Scenes.instance.playData.StageIndex.set( StageIndex );
			
			// A random mission map is allowed only when all three tutorial counters are above
			// zero; otherwise the training center is used.
			bool OnRandomTrainingInMission = true;
			if( GameData.tutorial.AttackInTraining.get() <= 0 ){
				OnRandomTrainingInMission = false;
			}else if( GameData.tutorial.Training.get() <= 0 ){
				OnRandomTrainingInMission = false;
			}else if( GameData.tutorial.PlayTraining.get() <= 0 ){
				OnRandomTrainingInMission = false;
			}
			
			if( OnRandomTrainingInMission == true ){
				// In episode 0, fewer than three clears fix the choice: two clears give a mission
				// map, zero or one give the training center. With no clear record the 50% random
				// pick below applies.
				if( EpisodeIndex == 0 ){
					int TmpIndex = GameData.GetIndexOfTrainingClearData( 0 );
					if( TmpIndex >= 0 ){
						int ClearCount = GameData.trainingcleardatas[ TmpIndex ].ClearCount.get();
						if( ClearCount < 3 ){
							OnRandomTrainingInMission = false;
							if( ClearCount == 2 ){
								TmpTType = TrainingType.Mission;
							}
						}
					}
				}
				
				if( OnRandomTrainingInMission == true ){
					// The test is inclusive, so values up to and including 0.5 pick a mission map,
					// close to half the time.
					if( Random.Range( 0f, 1f ) <= 0.5f ){
						TmpTType = TrainingType.Mission;
					}
				}
			}
			Mng_Scenes.instance.playData.trainingType = TmpTType;
			
			switch( TmpTType ){
			case TrainingType.TrainingCenter:			
				Mng_Scenes.instance.playData.mapType = MapType.Training;
				Mng_Scenes.instance.playData.mapIndex = 0;
				break;
			case TrainingType.Mission:
				Mng_Scenes.instance.playData.mapType = CVStage.GetMapTypeInMission( Mng_Scenes.instance.playData.EpisodeIndex.get() );
				Mng_Scenes.instance.playData.mapIndex = CVStage.GetMapIndexInTraining( Mng_Scenes.instance.playData.EpisodeIndex.get() );
				break;
			}
			break;
		case PlayType.League:
			Mng_Scenes.instance.playData.mapIndex = 0;
			break;
		case PlayType.NewWeapon:
			Mng_Scenes.instance.playData.mapType = CVStage.GetMapTypeInMission( Mng_Scenes.instance.playData.EpisodeIndex.get() );
			Mng_Scenes.instance.playData.mapIndex = CVStage.GetMapIndexInTraining( Mng_Scenes.instance.playData.EpisodeIndex.get() );
			break;
		case PlayType.Zombie:
			break;
		}
		string strAssetbundleName = string.Empty;
		string sceneName = string.Empty;
		
		// Converts the map type and overall map index into a bundle, a scene and the index within
		// that scene; for example, Airport with index 7 loads scene "1_1" and rewrites mapIndex to
		// 2. An index not listed for its map type leaves sceneName empty.
		switch( Mng_Scenes.instance.playData.playType ){
		default:
			switch( Mng_Scenes.instance.playData.mapType ){
			case MapType.Harlem:
				strAssetbundleName = "map_0";
				switch( Mng_Scenes.instance.playData.mapIndex ){
				case 0: sceneName = "0_0"; Mng_Scenes.instance.playData.mapIndex = 0; break;
				case 1: sceneName = "0_0"; Mng_Scenes.instance.playData.mapIndex = 1; break;
				case 2: sceneName = "0_1"; Mng_Scenes.instance.playData.mapIndex = 0; break;
				case 3: sceneName = "0_2"; Mng_Scenes.instance.playData.mapIndex = 0; break;
				case 4: sceneName = "0_2"; Mng_Scenes.instance.playData.mapIndex = 1; break;
				case 5: sceneName = "0_3"; Mng_Scenes.instance.playData.mapIndex = 0; break;
				case 6: sceneName = "0_3"; Mng_Scenes.instance.playData.mapIndex = 1; break;
				case 7: sceneName = "0_4"; Mng_Scenes.instance.playData.mapIndex = 0; break;
				case 8: sceneName = "0_4"; Mng_Scenes.instance.playData.mapIndex = 1; break;
				}
				break;
			case MapType.Airport:
				strAssetbundleName = "map_1";
				switch( Mng_Scenes.instance.playData.mapIndex ){
				case 0: sceneName = "1_0"; Mng_Scenes.instance.playData.mapIndex = 0; break;
				case 1: sceneName = "1_0"; Mng_Scenes.instance.playData.mapIndex = 1; break;
				case 4: sceneName = "1_1"; Mng_Scenes.instance.playData.mapIndex = 0; break;
				case 5: sceneName = "1_1"; Mng_Scenes.instance.playData.mapIndex = 1; break;
				case 7: sceneName = "1_1"; Mng_Scenes.instance.playData.mapIndex = 2; break;
				case 2: sceneName = "1_2"; Mng_Scenes.instance.playData.mapIndex = 0; break;
				case 3: sceneName = "1_2"; Mng_Scenes.instance.playData.mapIndex = 1; break;
				case 6: sceneName = "1_3"; Mng_Scenes.instance.playData.mapIndex = 0; break;
				case 8: sceneName = "1_3"; Mng_Scenes.instance.playData.mapIndex = 1; break;
				}
				break;
			case MapType.Mine:
				strAssetbundleName = "map_2";
				switch( Mng_Scenes.instance.playData.mapIndex ){
				case 0: sceneName = "2_0"; Mng_Scenes.instance.playData.mapIndex = 0; break;
				case 1: sceneName = "2_0"; Mng_Scenes.instance.playData.mapIndex = 1; break;
				case 7: sceneName = "2_0"; Mng_Scenes.instance.playData.mapIndex = 2; break;
				case 2: sceneName = "2_1"; Mng_Scenes.instance.playData.mapIndex = 0; break;
				case 5: sceneName = "2_1"; Mng_Scenes.instance.playData.mapIndex = 1; break;
				case 6: sceneName = "2_1"; Mng_Scenes.instance.playData.mapIndex = 2; break;
				case 8: sceneName = "2_2"; Mng_Scenes.instance.playData.mapIndex = 0; break;
				case 9: sceneName = "2_2"; Mng_Scenes.instance.playData.mapIndex = 1; break;
				case 3: sceneName = "2_3"; Mng_Scenes.instance.playData.mapIndex = 0; break;
				case 4: sceneName = "2_3"; Mng_Scenes.instance.playData.mapIndex = 1; break;
				case 10: sceneName = "2_3"; Mng_Scenes.instance.playData.mapIndex = 2; break;
				}
				break;
			case MapType.Training:
				strAssetbundleName = "map_training";
				sceneName = "Training";
				Mng_Scenes.instance.playData.mapIndex = 0;
				break;
			}
			break;
		case PlayType.League:
			// League maps come from LeagueMapIndex 0 to 2, each in its own bundle, with mapIndex
			// always 0.
			switch( Mng_Scenes.instance.playData.LeagueMapIndex.get() ){
			case 0:
				strAssetbundleName = "map_league_0";
				sceneName = "0_Port";
				Mng_Scenes.instance.playData.mapIndex = 0;
				break;
			case 1:
				strAssetbundleName = "map_league_1";
				sceneName = "1_Desert";
				Mng_Scenes.instance.playData.mapIndex = 0;
				break;
			case 2:
				strAssetbundleName = "map_league_2";
				sceneName = "2_RockMountain";
				Mng_Scenes.instance.playData.mapIndex = 0;
				break;
			}
			break;
		}
		// The bundle is loaded before the scene is requested by name, so the scene can be found in
		// it; all bundles are unloaded once the map has loaded.
		if( string.IsNullOrEmpty( strAssetbundleName ) == false ){
			Manager_AssetBundle.instance.LoadAssetBundle( strAssetbundleName );
		}
		AsyncOperation asyncMap = SceneManager.LoadSceneAsync( sceneName, LoadSceneMode.Single );
		
		// League runs continue on their own after a random wait, and the other modes wait for a
		// touch before starting.
		bool WaitingTouch = true;
		if( Mng_Scenes.instance.playData.playType == PlayType.League ){
			WaitingTouch = false;
		}
		
		if( WaitingTouch == true ){
			if( asyncGame != null ) asyncGame.allowSceneActivation = false;
		}
		while(true){
			// Waits for the map scene and for its Mng_Map to exist before the bundles are unloaded
			// and InitMap is called.
			if( ( OnUpdatePrgBar == false ) && ( asyncMap.isDone == true ) && ( Mng_Map.instance != null ) ){
				break;
			}
			yield return new WaitForFixedUpdate();
		}

		yield return new WaitForFixedUpdate();
		Manager_AssetBundle.instance.UnLoadAllLoadedAssetBundle();
		
		StartCoroutine( UpdatePrgBarInCoroutine( Random.Range( 0.1f, 0.15f ), Random.Range( 0.05f, 0.1f ) ) );
		
		if( GameManager.instance != null ){
			GameManager.instance.InitMap();
		}

		while(true){
			// InitMap is treated as complete once Mng_Map has a mapSection.
			if( ( OnUpdatePrgBar == false ) && ( Mng_Map.instance.mapSection != null ) ){
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		
		yield return new WaitForFixedUpdate();

		if( Mng_Scenes.instance.playData.playType == PlayType.League ){
			// League runs add the League scene on top of the map and wait until its
			// Mng_KillOtherPlayer exists before GameManager.Init is called.
			AsyncOperation asyncLeague = Mng_Scenes.instance.LoadSceneAsync( SceneType.League, UnityEngine.SceneManagement.LoadSceneMode.Additive );
		
			while(true){
				if( ( OnUpdatePrgBar == false )
					 && ( asyncLeague == null || asyncLeague.isDone == true )
					 && ( Mng_KillOtherPlayer.instance != null ) ){
					break;
				}
				yield return new WaitForFixedUpdate();
			}
		}
		
		StartCoroutine( UpdatePrgBarInCoroutine( Random.Range( 0.1f, 0.15f ), Random.Range( 0.05f, 0.1f ) ) );

		if( GameManager.instance != null ){
			GameManager.instance.Init();
		}

		while(true){
			if( OnUpdatePrgBar == false ){
				break;
			}
			yield return new WaitForFixedUpdate();
		}

		yield return new WaitForFixedUpdate();
				
		StartCoroutine( UpdatePrgBarInCoroutine( Random.Range( 0.1f, 0.15f ), Random.Range( 0.05f, 0.1f ) ) );

		if( GameManager.instance != null ){
			GameManager.instance.InitSpawner();
		}
		
		while(true){
			if( OnUpdatePrgBar == false ){
				break;
			}
			yield return new WaitForFixedUpdate();
		}

		yield return new WaitForFixedUpdate();
		
		StartCoroutine( UpdatePrgBarInCoroutine( 1f - TmpPrgValue, Random.Range( 0.05f, 0.1f ) ) );//얘는 맨마지막.

		if( GameManager.instance != null ){
			GameManager.instance.SpawnAIs();
		}
		
		while(true){
			if( OnUpdatePrgBar == false ){
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		
		yield return new WaitForFixedUpdate();

		if( Mng_Scenes.instance.playData.playType == PlayType.League ){
			// Each coin flies for HalfAnimTime, 0.66 s; state 0 waits for its start time, state 1
			// moves it, and state 2 hides it.
			float HalfAnimTime = CoinTotalAnimTime * FlyingAnimRate;
			float DeltaTimeCoinAnim = 0f;
			float DeltaTimeAudio = 0f;
			Color ColorStart = Color.white;
			ColorStart.a = 0f;
			Color ColorEnd = Color.white;
			while(true){
				DeltaTimeCoinAnim += Time.deltaTime;
				for( int i=0; i<listCoinAnimation.Count; i++ ){
					if( listCoinAnimation[ i ].AnimState == 0 ){
						if( DeltaTimeCoinAnim >= listCoinAnimation[ i ].StartTime ){
							listCoinAnimation[ i ].AnimState = 1;
							// The sound plays at most once every 0.05 s, however many coins start
							// in the same frame.
							if( ( Time.time - DeltaTimeAudio ) >= 0.05f ){
								Mng_Audios.instance.PlayOneShotAudioInMain( AudioEffectInMain.LeaguePoint, false );
								DeltaTimeAudio = Time.time;
							}
						}
					}else if( listCoinAnimation[ i ].AnimState == 1 ){
						listCoinAnimation[ i ].DeltaTime += Time.deltaTime;
						float Rate = listCoinAnimation[ i ].DeltaTime / HalfAnimTime;
						float MathRate = ThunderMath.GetAnimRate( Rate, ThunderEaseType.easeOutCubic );

						listCoinAnimation[ i ].PS.transform.position = Vector3.Lerp( listCoinAnimation[ i ].StartPos, listCoinAnimation[ i ].EndPos, MathRate );
						// Alpha follows sin(rate × π): a coin fades in to full at the midpoint of
						// its flight and out again by its end.
						float SinRate = Mathf.Sin( MathRate * Mathf.PI );
						listCoinAnimation[ i ].PS.Color = Color.Lerp( ColorStart, ColorEnd, SinRate );
						if( MathRate >= 1f ){
							listCoinAnimation[ i ].AnimState = 2;
							listCoinAnimation[ i ].PS.gameObject.SetActive( false );
						}
					}
				}
				
				// Drives both counters over the 2.0 s total; with a fee of 500, at 1 s the fee
				// labels show 250 and the prize shows 500. The loop ends once the rate reaches 1.
				float TotalRate = DeltaTimeCoinAnim / CoinTotalAnimTime;
				float TmpValue = Mathf.Lerp( EntryFee, 0f, TotalRate );
				Color TmpColor = Color.Lerp( ColorEnd, ColorStart, TotalRate );
				
				for( int i=0; i<UI_Price_EntryFee.Length; i++ ){
					UI_Price_EntryFee[ i ].Text = TmpValue.ToString( "N0" );
					UI_Price_EntryFee[ i ].UT_Price.Color = TmpColor;
				}
				for( int i=0; i<PS_EntryFee.Length; i++ ){
					PS_EntryFee[ i ].Color = TmpColor;
				}
				
				TmpValue = Mathf.Lerp( 0f, EntryFee*2, TotalRate );
				TmpColor = Color.Lerp( ColorStart, ColorEnd, TotalRate );
				UT_Prize.Text = TmpValue.ToString( "N0" );
				UT_Prize.Color = TmpColor;
				PS_Prize.Color = TmpColor;
				
				if( TotalRate >= 1f ){ break; }
				yield return new WaitForFixedUpdate();
			}
			
			// Pauses for a second so the final prize value stays on screen before loading
			// continues.
			yield return new WaitForSeconds( 1f );
		}

		if( WaitingTouch == false ){
			yield return new WaitForSeconds( Random.Range( 1.0f, 2.0f ) );
			
			UT_LoadingMessage.Text = Localization.instance.Get( "Msg_Loading_Wait" );
		}else{
			UT_LoadingMessage.Text = Localization.instance.Get( "Msg_Loading_Touch" );
			
			StartCoroutine( BlingTextInCoroutine( UT_LoadingMessage, 2f ) );
			
			// Any touch continues; the loop polls touchCount once per fixed update.
			while(true){
				if( ( Input.touchCount > 0 ) ){
					break;
				}
				yield return new WaitForFixedUpdate();
			}

			if( asyncGame != null ) asyncGame.allowSceneActivation = true;
		}

		if( Mng_Scenes.instance != null ){
			yield return StartCoroutine( Mng_Scenes.instance.ShowBlockInCoroutine() );
		}

		UIManager.instance.UnlockInput();

		if( Mng_MessageBox.instance != null ){
			Mng_MessageBox.instance.SetStateBlockEscape( false );
		}

		if( Manager_BackGround.instance != null ){
			Manager_BackGround.instance.Hide();
		}
		
		// StartScene runs only after input is unlocked and the background is hidden; this object
		// is destroyed right after.
		if( GameManager.instance != null ){
			GameManager.instance.StartScene();
		}
		
		Destroy( gameObject );
	}

	/// <summary>
	/// Picks a tutorial-aware tip and shows its localized text along with a matching prefab from
	/// the tip bundle. It returns at once in league runs because UI_Single is inactive there.
	/// </summary>
	void ShowTip(){
		if( UI_Single.gameObject.activeInHierarchy == false ){ return; }

		UT_Tip.gameObject.SetActive( true );
		GO_Tip.SetActive( true );
		
		// Tip 0 applies until the attack tutorial is done, episode-0 stages 0 to 3 map to tips 1
		// to 4, and every other case picks a random tip from 0 to 11, since the integer upper
		// bound is exclusive.
		int TipIndex = -1;
		if( GameData.tutorial.AttackInTraining.get() <= 0 ){
			TipIndex = 0;
		}else if( Mng_Scenes.instance.playData.EpisodeIndex.get() == 0 ){
			switch( Mng_Scenes.instance.playData.StageIndex.get() ){
			case 0:
				TipIndex = 1;
				break;
			case 1:
				TipIndex = 2;
				break;
			case 2:
				TipIndex = 3;
				break;
			case 3:
				TipIndex = 4;
				break;
			}
		}
		if( TipIndex < 0 ){
			TipIndex = Random.Range( 0, 12 );
		}
		
		string TmpKey = Mng_Text.GetNameOfTip( TipIndex );
		
		GameObject GO_TipPrefab = (GameObject)Manager_AssetBundle.instance.GetObject( "prefab_ui_tip", TmpKey, typeof(GameObject) );
		if( GO_TipPrefab != null ){
			// The prefab is placed at the spawn point and parented under GO_Tip; the tip key is
			// also used for the localized text below.
			GameObject GO = (GameObject)Instantiate( GO_TipPrefab, Tf_SpawnPosTip.position, Quaternion.identity );
			if( GO != null ){
				GO.SetActive( true );
				GO.transform.parent = this.GO_Tip.transform;
				Supporter.CopyLayer(gameObject, GO);
			}
		}
		
		if( Localization.instance != null ){
			UT_Tip.Text = Localization.instance.Get( TmpKey );
		}
	}
}

/// <summary>
/// Per-coin state for the league transfer animation, created in Start and advanced each frame by
/// LoadPlaySceneInCoroutine.
/// </summary>
public class CoinAnimation{
	public PackedSprite PS;
	public int AnimState; // 0:Standby, 1:Moving, 2:Finished
	/// <summary>
	/// Seconds after the transfer begins at which this coin starts to move.
	/// </summary>
	public float StartTime;
	/// <summary>
	/// Seconds this coin has spent moving, divided by the flight time to get its progress.
	/// </summary>
	public float DeltaTime;
	public Vector3 StartPos;
	public Vector3 EndPos;

	public CoinAnimation( PackedSprite TmpPS, float TmpStartTime, Vector3 TmpStartPos, Vector3 TmpEndPos ){
		PS = TmpPS;
		AnimState = 0;
		StartTime = TmpStartTime;
		DeltaTime = 0f;
		StartPos = TmpStartPos;
		EndPos = TmpEndPos;
	}
}
