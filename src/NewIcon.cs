/*
 * Shows a "new" badge when any listed category is flagged new, or for BoxADVideo when a box video
 * ad is both allowed and available, rechecking on Start and each enable. While new, the object's
 * own scale pulses between DefaultRate and DefaultRate plus IntervalRate: with defaults, 1 to 1.25
 * and back every 0.5 seconds.
 */
using UnityEngine;

public class NewIcon : MonoBehaviour 
{
	public NewIconType[] NewIconTypes;
	public GameObject UI_NewIcon;
	private bool IsNew;

	public float DefaultRate = 1f;
	public float IntervalRate = 0.25f;
	public float SpeedRate = 1f;
	// Use this for initialization
	void Start () 
	{
		Renew();
	}

	void OnEnable()
	{
		Renew();
	}

	public void Renew()
	{
		IsNew = false;
		if(NewIconTypes != null)
		{
			for(int i = 0; i < NewIconTypes.Length; i++)
			{
				if(Manager_NewIcon.IsNew(NewIconTypes[i]))
				{
					IsNew = true;
					break;
				}
				else
				{
					if(NewIconTypes[i] == NewIconType.BoxADVideo)
					{
						if(Manager_Billing.Instance != null && Manager_Billing.Instance.CanWatchVideoAD(ADRewardType.Box))
						{
							if(Manager_Billing.Instance.IsThereAvailableVideo(ADRewardType.Box, false))
							{
								IsNew = true;
								break;
							}
						}
					}
				}
			}
		}

		if(IsNew)
		{
			UI_NewIcon.SetActive(true);
		}
		else
		{
			UI_NewIcon.SetActive(false);
		}
	}

	void FixedUpdate() 
	{
		if(IsNew)
		{
			Vector3 TmpScale = Vector3.one * (DefaultRate + Mathf.PingPong(Time.time * SpeedRate, IntervalRate));
			transform.localScale = TmpScale;
		}
	}
}
