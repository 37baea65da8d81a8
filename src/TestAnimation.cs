/*
 * Clip browser for an Animation component. Buttons or the up and down arrow keys step through
 * Clips and play or crossfade the selected clip. Other buttons spin the object about Y and change
 * Time.timeScale. A label shows how far through its current loop the selected clip is.
 */
using UnityEngine;

public class TestAnimation : MonoBehaviour {

	public Animation AC;

	public AnimationClip[] Clips;

	/// <summary>
	/// Starts at 0, and the step buttons keep it between 0 and Clips.Length - 1.
	/// </summary>
	int Index;

	public bool OnCrossFade = false;

	public float TimeScaleState;

	/// <summary>
	/// Time of the last step. A step within the next 0.1 s is ignored.
	/// </summary>
	float LastClickTime = 0;

	// Use this for initialization
	void Start () {
		
		TimeScaleState = Time.timeScale;

		if(Clips != null){
		
			for(int i = 0; i < Clips.Length; i++){
			
				// Once means each clip plays a single time when selected instead of repeating.
				AC[Clips[i].name].wrapMode = WrapMode.Once;
			}
		}
	}
	
	void FixedUpdate () {
	}

	void Renew(){
	
		if(Index < Clips.Length){
		
			if(OnCrossFade)
				AC.CrossFade(Clips[Index].name);
			else
				AC.Play(Clips[Index].name);
			
			Debug.Log(AC[Clips[Index].name].length);
		}
		else{
		
			Debug.Log("Error : Index");
		}

	}

	void OnGUI(){

		if(Index < Clips.Length)
			GUI.TextField(new Rect(0, 0, 500, 100), Index + "   :   " + Clips[Index].name);

		if(GUI.Button(new Rect(Screen.width - 200, Screen.height - 100, 100, 100), "<<") || Input.GetKeyDown(KeyCode.DownArrow)){

			// OnGUI runs several times per frame, and GetKeyDown stays true for all of them.
			// Because Time.time is the same within a frame, this check stops one key press from
			// stepping more than once. The return also skips the rest of OnGUI for that call.
			if(Time.time < LastClickTime + 0.1F) return;

			LastClickTime = Time.time;

			Index --;

			if(Index < 0){
			
				Index = 0;


			}



			Renew();
		}
		
		if(GUI.Button(new Rect(Screen.width - 100, Screen.height - 100, 100, 100), ">>") || Input.GetKeyDown(KeyCode.UpArrow)){

			if(Time.time < LastClickTime + 0.1F) return;
			
			LastClickTime = Time.time;

				Index ++;

			if(Index >= Clips.Length)
				Index = Clips.Length - 1;

			Renew();
		}

		if(GUI.RepeatButton(new Rect(0,  Screen.height - 100, 100, 100), "<<") || Input.GetKey(KeyCode.LeftArrow)){
		
			// Turns at 120 degrees per second about the local Y axis while the button or key is
			// held.
			transform.Rotate(Vector3.up * Time.deltaTime * 120 * -1);
		}

		if(GUI.RepeatButton(new Rect(100,  Screen.height - 100, 100, 100), ">>") || Input.GetKey(KeyCode.RightArrow)){
			
			transform.Rotate(Vector3.up * Time.deltaTime * 120);
		}



		
		if(GUI.Button(new Rect(Screen.width - 200, Screen.height - 300, 100, 100), "Speed Up\nx" + TimeScaleState.ToString("N1"))){

			// Each press adds 0.2, for example 1.0 → 1.2, capped at 10.
			TimeScaleState += 0.2F;

			if(TimeScaleState >= 10){

				TimeScaleState = 10;
			}
			Time.timeScale = TimeScaleState;
		}
		
		if(GUI.Button(new Rect(Screen.width - 100, Screen.height - 300, 100, 100), "Speed Down\nx" + TimeScaleState.ToString("N1"))){
			
			// The value is floored at 0, and a time scale of 0 freezes scaled time.
			TimeScaleState -= 0.2F;
			
			if(TimeScaleState < 0){
				
				TimeScaleState = 0;
				
				
			}
			Time.timeScale = TimeScaleState;
		}


		// normalizedTime counts completed loops plus the fraction of the current one. Taking it
		// modulo 1 keeps only the fraction: 2.35 shows as 35%.
		GUI.Label(new Rect(Screen.width * 0.5F - 100, Screen.height - 100, 100, 100), (AC[Clips[Index].name].normalizedTime % 1F * 100).ToString("N0") + "%");
	}
}
