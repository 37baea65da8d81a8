/*
 * Shows a title and message next to a target object, moving to the target's position each frame
 * and destroying itself once the target is null or inactive.
 */
using UnityEngine;

public class Dialogue_Box : MonoBehaviour {
	// 文本类型的Label
	public UnityText UT_Title;
	// 文本类型的Label
	public UnityText UT_Message;
    // target才显示出来
    GameObject GO_Target;

	public void Init(string strTitle, string strMessage, GameObject TmpTarget)
	{
		UT_Title.Text = strTitle;
		UT_Message.Text = strMessage;
        GO_Target = TmpTarget;
	}

	void Update()
	{
		bool Escape = true;
		if (Input.touchCount > 0) {
			Escape = false;
		}

        // While the target is active, the box tracks its position and stays; in every other case
        // it hides.
        if (GO_Target != null)
        {
            if (GO_Target.activeInHierarchy)
            {
                Escape = false;
                transform.position = GO_Target.transform.position;
            }
            else
            {
                Escape = true;
            }
        }
        else
        {
            Escape = true;
        }

		if (Escape == true) {
			Hide ();
		}
	}

	public void Hide()
	{
		Destroy (gameObject);
	}
}
