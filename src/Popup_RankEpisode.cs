// Popup_RankEpisode: the lobby's hall-of-fame popup (Mng_PopupInLobby.popupRankEpisode), missing from the source and written from its callers.
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Hall of fame. The cleared episodes are listed with their best score; the selected one shows the
/// scores of its current run of five stages and its own leaderboard. Play opens the gear picker
/// (MessageBox_EquipRankEpisode) for the next stage of the run.
/// </summary>
public class Popup_RankEpisode : Popup_Parent
{
	public	UIScrollList				scrollList_Episode;
	public	LIC_RankEpisode				Prefab_LIC_RankEpisode;
	public	List<LIC_RankEpisode>		listLIC					= new List<LIC_RankEpisode>();

	/// <summary>
	/// One slot per play of the run, CVRankEpisode.CountStageOfRankEpisode in all.
	/// </summary>
	public	RankEpisodeScoreSlot[]		scoreSlots;
	public	UI_Price					UI_Price_TotalScore;
	public	UI_Price					UI_Price_BestScore;

	public	UIScrollList				scrollList_LeaderBoard;
	public	LIC_Ranker					LIC_MyRanker;
	public	GameObject					UI_Loading;
	public	GameObject					UT_NoUserInLeaderBoard;

	SInt								CurrentEpisodeIndex;
	bool								OnInited				= false;

	// Function ///////////////////////////////////////////////////////////////////
	protected override void ShowListener()
	{
		RenewAll();
	}

	protected override void HideListener()
	{
	}

	/// <summary>
	/// Mng_PopupInLobby calls this before ShowPopup. Episodes outside the list are clamped to it.
	/// While the popup is open the view is rebuilt at once.
	/// </summary>
	public void SelectEpisode( int EpisodeIndex )
	{
		if( EpisodeIndex < 0 )						EpisodeIndex	= 0;
		if( EpisodeIndex >= CV.CountOfEpisode )		EpisodeIndex	= CV.CountOfEpisode - 1;

		CurrentEpisodeIndex.Set( EpisodeIndex );

		if( gameObject.activeInHierarchy )
		{
			RenewAll();
		}
	}

	void Init()
	{
		// The episode rows are built once; later opens only refresh them.
		if( OnInited )	return;
		OnInited	= true;

		Prefab_LIC_RankEpisode.gameObject.SetActive( true );

		Rect W_Rect	= Supporter.GetClipplingRect( scrollList_Episode );
		scrollList_Episode.positionItemsImmediately	= true;
		// item.Data holds the episode that Click_ScrollListItem reads back.
		for( int i = 0; i < CV.CountOfEpisode; ++i )
		{
			LIC_RankEpisode lic	= (LIC_RankEpisode)GameObject.Instantiate( Prefab_LIC_RankEpisode, CVPlay.GetPositionOfPoolingObjects(), Quaternion.identity );
			if( lic != null )
			{
				lic.Init( i, W_Rect );
				UIListItemContainer item	= lic.GetComponent<UIListItemContainer>();
				if( item != null )
				{
					item.MakeChild( item.gameObject );
					item.Data	= i;
					scrollList_Episode.AddItem( item );
				}
				listLIC.Add( lic );
			}
		}
		scrollList_Episode.UpdateCamera();
		scrollList_Episode.repositionOnEnable	= false;

		Prefab_LIC_RankEpisode.gameObject.SetActive( false );
	}

	void RenewAll()
	{
		Manager_BackGround.instance.ShowBackGroundWithLight( scrollList_LeaderBoard.transform.position, 1.0f, BackGroundLayer.Main );

		Init();

		RenewLIC();
		RenewScores();
		LoadLeaderBoard();
	}

	/// <summary>
	/// An episode enters the hall of fame once it is cleared.
	/// </summary>
	bool CanPlayEpisode( int EpisodeIndex )
	{
		return EpisodeIndex < GameData.user.NextEpisode.Get();
	}

	RankEpisodeData GetRankEpisodeData( int EpisodeIndex )
	{
		int ListIndex	= GameData.GetIndexOfRankEpisode( EpisodeIndex );
		if( ListIndex >= 0 )
			return GameData.rankepisodedatas[ ListIndex ];

		return null;
	}

	/// <summary>
	/// The play that comes next in the run, 0 to 4; a finished run starts again at 0, as
	/// Popup_ReadyToPlay does when it starts the game.
	/// </summary>
	int GetNextPlayIndex( int EpisodeIndex )
	{
		int PlayIndex			= -1;
		RankEpisodeData data	= GetRankEpisodeData( EpisodeIndex );
		if( data != null )
		{
			PlayIndex	= data.PlayIndex.Get();
		}

		PlayIndex++;
		if( PlayIndex >= CVRankEpisode.CountStageOfRankEpisode )
		{
			PlayIndex	= 0;
		}

		return PlayIndex;
	}

	void RenewLIC()
	{
		for( int i = 0; i < listLIC.Count; ++i )
		{
			if( CanPlayEpisode( i ) )
			{
				RankEpisodeData data	= GetRankEpisodeData( i );
				if( data != null && data.BestScore.Get() > 0 )
					listLIC[ i ].ShowScore( data.BestScore.Get().ToString( "N0" ) );
				else
					listLIC[ i ].ShowScore( "-" );
			}
			else
			{
				listLIC[ i ].Locked();
			}

			if( CurrentEpisodeIndex.Get() == i )	listLIC[ i ].Selected();
			else									listLIC[ i ].Unselected();
		}
	}

	/// <summary>
	/// Shows the stage and the score of each play in the current run; plays not made yet show "-".
	/// </summary>
	void RenewScores()
	{
		int EpisodeIndex		= CurrentEpisodeIndex.Get();
		RankEpisodeData data	= GetRankEpisodeData( EpisodeIndex );
		int PlayIndex			= ( data != null ) ? data.PlayIndex.Get() : -1;

		for( int i = 0; i < scoreSlots.Length; ++i )
		{
			int StageIndex	= CVRankEpisode.GetStageInEpisode( EpisodeIndex, i );
			scoreSlots[ i ].SetEpisodeName( Mng_Text.CombineString( new string[] { ( EpisodeIndex + 1 ).ToString(), "-", ( StageIndex + 1 ).ToString() } ) );
			scoreSlots[ i ].Init( "-" );

			if( data != null && i <= PlayIndex )
			{
				scoreSlots[ i ].ShowScore( GetScore( data, i ).ToString( "N0" ) );
			}
		}

		UI_Price_TotalScore.Text	= ( ( data != null ) ? data.GetTotalScore() : 0 ).ToString( "N0" );
		UI_Price_BestScore.Text		= ( ( data != null ) ? data.BestScore.Get() : 0 ).ToString( "N0" );
	}

	int GetScore( RankEpisodeData data, int PlayIndex )
	{
		switch( PlayIndex )
		{
		case 0:		return data.Score0.Get();
		case 1:		return data.Score1.Get();
		case 2:		return data.Score2.Get();
		case 3:		return data.Score3.Get();
		case 4:		return data.Score4.Get();
		}
		return 0;
	}

	/// <summary>
	/// Requests the episode's leaderboard when the cached copy is old enough; the reply reaches
	/// RenewLeaderBoard through CVLeaderBoard.SaveJSON. Otherwise the cache is shown.
	/// </summary>
	void LoadLeaderBoard()
	{
		scrollList_LeaderBoard.ClearList( true );
		scrollList_LeaderBoard.positionItemsImmediately	= true;
		scrollList_LeaderBoard.ScrollPosition			= 0.0f;

		UI_Loading.SetActive( true );
		UT_NoUserInLeaderBoard.SetActive( false );

		RenewMyRanker( -1, 0 );

		int EpisodeIndex	= CurrentEpisodeIndex.Get();
		if( CVLeaderBoard.CanDownloadLeaderboard( LeaderboardType.RankEpisode, EpisodeIndex ) && GameServerManager.Instance != null )
		{
			GameServerManager.Instance.LoadLeaderboard_RankEpisode( EpisodeIndex );
		}
		else
		{
			StartCoroutine( RenewLeaderBoardInCoroutine() );
		}
	}

	IEnumerator RenewLeaderBoardInCoroutine()
	{
		// Keeps the spinner up for a moment even when the data is cached.
		yield return new WaitForSeconds( Random.Range( 0.5f, 1.0f ) );

		RenewLeaderBoard();
	}

	/// <summary>
	/// Rebuilds the selected episode's leaderboard from the cache, finds the player's own row and
	/// renews the "my rank" row.
	/// </summary>
	public void RenewLeaderBoard()
	{
		UI_Loading.SetActive( false );
		scrollList_LeaderBoard.ClearList( true );
		scrollList_LeaderBoard.positionItemsImmediately	= true;

		int EpisodeIndex			= CurrentEpisodeIndex.Get();
		int MyRank					= -1;
		int MyInterval				= 0;
		float MyRankerScrollValue	= 0.0f;

		List<Ranker> _ListRanker	= CVLeaderBoard.GetRanker( LeaderboardType.RankEpisode, EpisodeIndex, string.Empty );
		Rect ClippingRect			= Supporter.GetClipplingRect( scrollList_LeaderBoard );

		if( _ListRanker != null && _ListRanker.Count > 0 )
		{
			LIC_Ranker TmpPrefab	= Manager_PrefabsInMain.instance.Prefab_LIC_RankerInRankEpisode;
			TmpPrefab.gameObject.SetActive( true );

			for( int i = 0; i < _ListRanker.Count; ++i )
			{
				LIC_Ranker temp	= GameObject.Instantiate( TmpPrefab ) as LIC_Ranker;
				temp.Renew( _ListRanker[ i ], ClippingRect, true, true, (int)eLEADER_BOARD_TYPE.EPISODE );

				if( string.Equals( GameData.user.UserID.Get(), _ListRanker[ i ].T_ID ) )
				{
					MyRank		= _ListRanker[ i ].Rank;
					MyInterval	= _ListRanker[ i ].Interval;
					MyRankerScrollValue	= _ListRanker.Count > 1 ? ( (float)i / (float)( _ListRanker.Count - 1 ) ) : 0.0f;
				}

				UIListItemContainer container	= temp.GetComponent<UIListItemContainer>();
				if( container != null )
				{
					container.MakeChild( temp.gameObject );
					scrollList_LeaderBoard.AddItem( container );
				}
			}

			scrollList_LeaderBoard.UpdateCamera();
			scrollList_LeaderBoard.ScrollPosition	= MyRankerScrollValue;

			TmpPrefab.gameObject.SetActive( false );
		}
		else
		{
			UT_NoUserInLeaderBoard.SetActive( true );
		}

		// A place in an episode's top 100 counts for that episode's achievement.
		if( MyRank >= 0 && MyRank < 100 && Manager_Achievement.instance != null )
		{
			switch( EpisodeIndex )
			{
			case 0:		Manager_Achievement.instance.AddValue( AchievementType.RankEpisodeTop100_0 );		break;
			case 1:		Manager_Achievement.instance.AddValue( AchievementType.RankEpisodeTop100_1 );		break;
			case 2:		Manager_Achievement.instance.AddValue( AchievementType.RankEpisodeTop100_2 );		break;
			}
		}

		RenewMyRanker( MyRank, MyInterval );
	}

	void RenewMyRanker( int MyRank, int MyInterval )
	{
		Ranker _MyRanker		= GameData.GetMyRanker();
		_MyRanker.Rank			= MyRank;
		_MyRanker.Interval		= MyInterval;

		RankEpisodeData data	= GetRankEpisodeData( CurrentEpisodeIndex.Get() );
		if( data != null && data.BestScore.Get() > 0 )
		{
			_MyRanker.Score		= data.BestScore.Get();
		}

		LIC_MyRanker.Renew( _MyRanker, new Rect( 0.0f, 0.0f, 0.0f, 0.0f ), true, false, (int)eLEADER_BOARD_TYPE.EPISODE );
	}

	/// <summary>
	/// The clicked control is a child of the list item, so the container and its episode are read
	/// from the parent.
	/// </summary>
	void Click_ScrollListItem()
	{
		if( scrollList_Episode.LastClickedControl == null )	return;

		UIListItemContainer container	= scrollList_Episode.LastClickedControl.gameObject.GetComponent<UIListItemContainer>();
		if( container == null && scrollList_Episode.LastClickedControl.transform.parent != null )
		{
			container	= scrollList_Episode.LastClickedControl.transform.parent.GetComponent<UIListItemContainer>();
		}
		if( container == null || container.Data == null )	return;

		SelectEpisode( (int)container.Data );
	}

	/// <summary>
	/// Points the play data at the next stage of the run and opens the gear picker, which goes on to
	/// Popup_ReadyToPlay. A locked episode asks for the episode to be cleared first.
	/// </summary>
	void Click_BtnPlay()
	{
		int EpisodeIndex	= CurrentEpisodeIndex.Get();
		if( CanPlayEpisode( EpisodeIndex ) == false )
		{
			Mng_MessageBox.instance.ShowPopupStageLimit( EpisodeIndex, CV.GetCountOfStage( EpisodeIndex ) - 1 );
			return;
		}

		int StageIndex		= CVRankEpisode.GetStageInEpisode( EpisodeIndex, GetNextPlayIndex( EpisodeIndex ) );

		Mng_Scenes.instance.playData.EpisodeIndex.Set( EpisodeIndex );
		Mng_Scenes.instance.playData.StageIndex.Set( StageIndex );

		MessageBox_EquipRankEpisode TmpMessageBox	= Manager_AssetBundle.instance.GetGameObjectWithInstantiate( "prefab_ui_messagebox_other", "MessageBox_EquipRankEpisode", Vector3.zero, Quaternion.identity ).GetComponent<MessageBox_EquipRankEpisode>();
		if( TmpMessageBox != null )
		{
			TmpMessageBox.Init();
		}
	}
}
