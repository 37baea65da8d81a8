/*
 * Size and position presets for a character model. The Change button steps Index through seven
 * presets, each setting a uniform scale and a matching position. Two hold buttons spin the model
 * about its local Z axis.
 */
using UnityEngine;

public class TestCharacter : MonoBehaviour {

	public Transform Tf_Character;

	public int Index = 0;

	void OnGUI(){
	
		if(GUI.Button(new Rect(Screen.width - 100, Screen.height - 100, 100, 100), "Change")){
		
			Index ++;

			// The index wraps from 6 back to 0. Because Index starts at 0, the first press applies
			// preset 1.
			if(Index > 6) Index = 0;

			switch(Index){
			
			// Larger scales are paired with lower y positions, from 300 at -80 to 1300 at -580,
			// while z stays at 10.
			case 0:
				Tf_Character.localScale = Vector3.one * 300F;
				Tf_Character.position = new Vector3(0, -80F, 10);
				break;
			case 1:
				Tf_Character.localScale = Vector3.one * 320F;
				Tf_Character.position = new Vector3(0, -90F, 10);
				break;
			case 2:
				Tf_Character.localScale = Vector3.one * 350F;
				Tf_Character.position = new Vector3(0, -95F, 10);
				break;
			case 3:
				Tf_Character.localScale = Vector3.one * 500F;
				Tf_Character.position = new Vector3(0, -175F, 10);
				break;
			case 4:
				Tf_Character.localScale = Vector3.one * 700F;
				Tf_Character.position = new Vector3(0, -270F, 10);
				break;
			case 5:
				Tf_Character.localScale = Vector3.one * 1000F;
				Tf_Character.position = new Vector3(0, -430F, 10);
				break;
			case 6:
				Tf_Character.localScale = Vector3.one * 1300F;
				Tf_Character.position = new Vector3(0, -580F, 10);
				break;

			}
		}

		if(GUI.RepeatButton(new Rect(0,  Screen.height - 100, 100, 100), "<<")){
			
			// Rotates about local Z at 100 degrees per second while held; the other button turns
			// the opposite way.
			Tf_Character.Rotate(Vector3.forward * Time.deltaTime * 100);
		}
		
		if(GUI.RepeatButton(new Rect(100,  Screen.height - 100, 100, 100), ">>")){
			
			Tf_Character.Rotate(Vector3.forward * Time.deltaTime * -100);
		}
	}
}
