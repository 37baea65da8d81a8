/*
 * Runs the loading screen used to move to a non-play scene. Start shows the title sprite and
 * passes the next scene type from Mng_Scenes to the loading coroutine. The coroutine hides the
 * transition block and waits half a second. It then loads the scene with activation held back
 * while the progress bar fills, and lets it activate only after the block is shown again.
 */
using UnityEngine;
using System.Collections;

public class Mng_LoadingSceneToDefault : Mng_LoadingParent
{
	public SimpleSprite SS_Title;

	private static Mng_LoadingSceneToDefault s_Instance = null;
	static public Mng_LoadingSceneToDefault instance {
		get {
			if( s_Instance == null ){
				s_Instance = FindObjectOfType( typeof(Mng_LoadingSceneToDefault) ) as Mng_LoadingSceneToDefault;
			}
			return s_Instance;
		}
	}

	void OnApplicationQuit(){
		s_Instance = null;
	}
	
	void Start (){
		Init();

		RenderingEffect.instance.SetGameTitle( SS_Title );

		SceneType TmpNextType = Mng_Scenes.instance.NextSceneType;
		StartCoroutine( LoadNormalSceneInCoroutine(TmpNextType) );
	}
	
	public IEnumerator LoadNormalSceneInCoroutine( SceneType sceneType ){
		UT_LoadingMessage.Text = Localization.instance.Get( "Msg_Loading_Wait" );

		if( Mng_Scenes.instance != null ){
			yield return StartCoroutine( Mng_Scenes.instance.HideBlockInCoroutine() );
		}

		yield return new WaitForSeconds( 0.25f );

		yield return new WaitForSeconds( 0.25f );

		AsyncOperation async = Mng_Scenes.instance.LoadSceneAsync( sceneType, UnityEngine.SceneManagement.LoadSceneMode.Single );

		if( async != null ){
			// Holding activation keeps the old scene up until the bar reaches full and the block
			// has been shown.
			async.allowSceneActivation = false;
			while(true){
				if( async.isDone ){ break; }
				// With activation held, Unity stops progress at 0.9, so dividing by 0.9 maps that
				// to a full bar; for example, a progress of 0.45 shows as 0.5, and 0.9 gives 1 and
				// ends the loop.
				float TmpPrgValue = async.progress / 0.9f;
				RenewPrgBar( TmpPrgValue );
				if( TmpPrgValue >= 1f ){ break; }
				yield return new WaitForFixedUpdate();
			}
			RenewPrgBar( 1f );
			yield return new WaitForSeconds( 0.1f );

			if( Mng_Scenes.instance != null ){
				yield return StartCoroutine( Mng_Scenes.instance.ShowBlockInCoroutine() );
			}
			// Set last, so the new scene replaces this one only after ShowBlockInCoroutine has
			// finished.
			async.allowSceneActivation = true;
		}
	}
}
