/*
 * Slides a sprite across a clipped window in a three-state loop run in LateUpdate. It waits
 * DelayTime_Starting, moves across over AnimTime_Moving, waits DelayTime_Ending, then reverses
 * direction. The clipping rectangle around this transform is recomputed on each moving frame.
 */
using UnityEngine;

public class UICilppingAnimationLeftRight  : MonoBehaviour
{
    public SpriteRoot spriteRoot;
	public Vector2 viewableArea;
	
	// public property
	public float AnimTime_Moving;
	public float DelayTime_Starting;
	public float DelayTime_Ending;
	
	// private property
	private int AnimState;
	private float DeltaTime;
	private int Direction;

	#region Custom Function
	void Reset()
	{
		AnimState = 0;
		DeltaTime = 0.0f;
		
		// Direction is chosen at random only on the first reset; later resets from OnEnable or
		// OnDisable keep the current direction.
		if(Direction == 0)
		{
			if(Random.Range(0.0f, 1.0f) <= 0.5f)
			Direction = 1;
			else
			Direction = -1;
		}

		SetPosition(0.0f);
		CalcClippingRect();
	}
	#endregion
	
	#region MonoBehaviour Functions
	void Start()
	{
		Reset();
	}
	
    void LateUpdate()
    {   
		DeltaTime += Time.deltaTime;
		
		if(AnimState == 0)
		{
			if(DeltaTime >= DelayTime_Starting)
			{
				DeltaTime = 0.0f;
				AnimState = 1;
			}
		}
		else if(AnimState == 1)
		{
			// With AnimTime_Moving at 2 and 0.5 seconds elapsed, the rate is 0.25. Clamping to 1
			// makes the last frame land on the end point.
			float TmpRate = DeltaTime / AnimTime_Moving;
			if(TmpRate > 1.0f) TmpRate = 1.0f;
			SetPosition(TmpRate);
			CalcClippingRect();
			
			if(TmpRate >= 1.0f) 
			{
				DeltaTime = 0.0f;
				AnimState = 2;
			}
		}
		else
		{
			if(DeltaTime >= DelayTime_Ending)
			{
				DeltaTime = 0.0f;
				AnimState = 0;
				Direction *= -1;
			}
		}
    }
	#endregion
	
	#region Custom Function
	void SetPosition(float TmpRate)
	{
		Vector3 TmpLeftPos = transform.position;
		TmpLeftPos.z = spriteRoot.transform.position.z;
		Vector3 TmpRightPos = TmpLeftPos;
		
		float HalfWidth = viewableArea.x * 0.5f;
		
		// For a viewable width of 200 centred at x 0 and a sprite width of 50, TmpLeftPos.x is 75
		// and TmpRightPos.x is -75. This keeps the whole sprite inside the window at either end,
		// and Direction 1 moves it from 75 to -75.
		TmpLeftPos.x += HalfWidth;
		TmpRightPos.x -= HalfWidth;
		
		float HalfSpriteWidth = spriteRoot.width * 0.5f;
		
		TmpLeftPos.x -= HalfSpriteWidth;
		TmpRightPos.x += HalfSpriteWidth;
		
		if(Direction > 0)
		spriteRoot.transform.position = Vector3.Lerp(TmpLeftPos, TmpRightPos, TmpRate);
		else
		spriteRoot.transform.position = Vector3.Lerp(TmpRightPos, TmpLeftPos, TmpRate);
	}
	
	void CalcClippingRect()
	{
		if(spriteRoot != null)
		{
		    Rect3D Tmp = new Rect3D();
		    Tmp.FromPoints(new Vector3(-viewableArea.x * 0.5f, viewableArea.y * 0.5f, 0), new Vector3(viewableArea.x * 0.5f, viewableArea.y * 0.5f, 0), new Vector3(-viewableArea.x * 0.5f, -viewableArea.y * 0.5f, 0));
		    Tmp.MultFast(this.transform.localToWorldMatrix);
		    spriteRoot.ClippingRect = Tmp;
		}
	}

	void OnEnable()
	{
		Reset();
	}

	void OnDisable()
	{
		Reset();
	}
	#endregion
}
