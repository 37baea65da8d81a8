/*
 * Plays a one-shot light burst. Init sets the size, makes the lights invisible and picks their
 * colour animation. FixedUpdate then steps the state held in AnimStateBling: state 1 fades the
 * lights in while growing the parent from zero, state 3 widens the parent, and state 4 flattens
 * and fades it out. Once both height and alpha reach zero, the object destroys itself.
 */
using UnityEngine;

public class Effect_PurchaseLight : MonoBehaviour
{
	const float MaxWidthOfBling = 2f;
	const float MaxAlphaOfBling = 1f;
	const float AnimTime_Bling_Show = 0.15f;
	const float AnimTime_Bling_Delay = 0.03f;
	const float AnimTime_Bling_Enlarge = 0.15f;
	const float AnimTime_Bling_Hide = 0.15f;

	public Transform	Tf_LightParent;
	public PackedSprite[] PS_Lights;

	int AnimStateBling = 0;
	float TmpTime = 0;

	public void Init(float TmpSize, bool IsBlue)
	{
		transform.localScale = Vector3.one * TmpSize;

		Tf_LightParent.localScale = Vector3.zero;
		AnimStateBling = 1;

		int i;
		for (i=0 ; i<PS_Lights.Length ; i++)
		{
			RenderingEffect.instance.SetAlpha(PS_Lights[i], 0);
		}
		for (i=0 ; i<PS_Lights.Length ; i++)
		{
			// 0은 푸른색, 1은 노란색
			if (IsBlue)
			{
				PS_Lights[i].PlayAnim(0);
			}
			else
			{
				PS_Lights[i].PlayAnim(1);
			}
		}
	}

	void FixedUpdate()
	{
		if( AnimStateBling == 1 )
		{
			// Alpha is read from the first light only and written to every light, so all lights
			// share one value. At 1/0.15 per second it reaches 1 in about 0.15 s, and the parent's
			// scale follows it from 0 to 1.
			Color TmpColor = PS_Lights[0].Color;
			TmpColor.a += (MaxAlphaOfBling / AnimTime_Bling_Show) * Time.deltaTime;

			if( TmpColor.a >= MaxAlphaOfBling )
			{
				TmpColor.a = MaxAlphaOfBling;
				
				TmpTime = 0;
				AnimStateBling = 3;
			}

			int i;
			for (i=0 ; i<PS_Lights.Length ; i++)
			{
				PS_Lights[i].Color = TmpColor;
			}

			Tf_LightParent.localScale = Vector3.one * TmpColor.a / MaxAlphaOfBling;
		}
		else if( AnimStateBling == 2 )
		{
			TmpTime += Time.deltaTime;

			if( TmpTime >= AnimTime_Bling_Delay )
			{
				TmpTime = 0;
				AnimStateBling = 3;
			}
		}
		else if( AnimStateBling == 3 )
		{
			Vector3 TmpVec = Tf_LightParent.localScale;
			// Width grows at 2/0.15 ≈ 13.3 per second, so going from 1 to the cap of 2 takes about
			// 0.075 s.
			TmpVec.x += (MaxWidthOfBling / AnimTime_Bling_Enlarge) * Time.deltaTime;

			if( TmpVec.x >= MaxWidthOfBling )
			{
				TmpVec.x = MaxWidthOfBling;
				AnimStateBling = 4;
			}

			Tf_LightParent.localScale = TmpVec;
		}
		else if( AnimStateBling == 4 )
		{
			Vector3 TmpVec = Tf_LightParent.localScale;
			// Height and alpha both start at 1 and fall at 1/0.15 per second, so both reach zero
			// after about 0.15 s. Destroy runs only in a step where both are zero.
			TmpVec.y -= (1f / AnimTime_Bling_Hide) * Time.deltaTime;
			
			if( TmpVec.y <= 0f )
			{
				TmpVec.y = 0f;
				AnimStateBling = 5;
			}

			Tf_LightParent.localScale = TmpVec;


			Color TmpColor = PS_Lights[0].Color;
			TmpColor.a -= (MaxAlphaOfBling / AnimTime_Bling_Hide) * Time.deltaTime;

			if( TmpColor.a <= 0f )
			{
				TmpColor.a = 0f;
			}

			int i;
			for (i=0 ; i<PS_Lights.Length ; i++)
			{
				PS_Lights[i].Color = TmpColor;
			}
			

			if( TmpVec.y <= 0f && TmpColor.a <= 0f )
			{
				AnimStateBling = 5;

				Destroy(gameObject);
			}
		}
	}
}
