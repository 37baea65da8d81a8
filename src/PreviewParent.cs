/*
 * Base behaviour for 3D model previews: it turns touches on a collider button into rotation,
 * pinches and zoom buttons into scaling, and short touches into taps. Subclasses call Init in
 * Awake, load a model and pass its transform to SetChild. They override RemoveAllListener to
 * release the model, and PressListener or TapListener to react to input. ModifyChild moves only
 * TargetScale; the visible scale follows when a subclass calls UpdateZoomInOut each frame, which
 * eases TmpScale and sets the child's height through SetChildSize.
 */
using UnityEngine;

public class PreviewParent : MonoBehaviour 
{	
	public UIButton Btn_Collider = null;
	public UIButton Btn_ZoomIn = null;
	public UIButton Btn_ZoomOut = null;
		
	public bool OnTouchZoomInOut = false;
	private bool InitTouch = true;
	UnityEngine.Vector3[] LastTouch = {new UnityEngine.Vector3(), new UnityEngine.Vector3()};
	/// <summary>
	/// Screen-pixel distances between two fingers; LastTouchDistance is the reference and is moved
	/// only after a change of at least 20 pixels.
	/// </summary>
	float CurrentTouchDistance = 0.0f;
	float LastTouchDistance = 0.0f;
	
	public UnityEngine.Transform Tf_Parent = null;
	public UnityEngine.Transform Tf_Child = null;
	
	public float DefaultScale = 1.0f;
	public float MinScale = 0.0f;
	public float MaxScale = 0.0f;
	public float MinHeight = 0.0f;
	public float MaxHeight = 0.0f;
	/// <summary>
	/// TargetScale is where zoom input is heading; TmpScale is the scale actually applied, eased
	/// toward TargetScale.
	/// </summary>
	public float TargetScale = 0.0f;
	public float TmpScale = 0.0f;
	
	UnityEngine.Vector3 LastTapPos = UnityEngine.Vector3.zero;
	/// <summary>
	/// Finger count seen at the previous drag event, and zero after press or release; subclasses
	/// read it to tell whether the user is dragging.
	/// </summary>
	protected int LastTouchCount = 0;
	/// <summary>
	/// Seconds of one-finger dragging since the press; at release a value up to 0.25 counts as a
	/// tap.
	/// </summary>
	public float TimeTouch = 0.0f;
	bool OnZoom = false;
	
	public bool OnRotateUpDown = false;
	
	protected void Init()
	{
		// Btn_Collider is required here, while the zoom buttons are optional.
		Btn_Collider.AddInputDelegate(DragDelegate);	
		if(Btn_ZoomIn != null)
		{
			Btn_ZoomIn.AddInputDelegate(ZoomInDelegate);
		}
		if(Btn_ZoomOut != null)
		{
			Btn_ZoomOut.AddInputDelegate(ZoomOutDelegate);
		}
	}
	
	public void ResetChildVariables()
	{
		// Nothing is applied here; the next SetChild calls SetChildSize with TmpScale, so a new
		// model starts at DefaultScale.
		TargetScale = DefaultScale;
		TmpScale = DefaultScale;
	}
	
	protected void SetChild(UnityEngine.Transform Tf)
	{
		Tf_Child = Tf;
		
		Supporter.CopyLayer(Tf_Parent.gameObject, Tf.gameObject);
		
		SetChildSize(TmpScale);
	}
	
	void DragDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			TimeTouch = 0.0f;
			LastTouchCount = 0;
			PressListener();
		}
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE || ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
        {
			int TouchCount = 0;
			TouchCount = UnityEngine.Input.touchCount;
			
			if(TouchCount == 1)
			{
				UnityEngine.Vector3 CurrentTapPos = UnityEngine.Vector3.zero;
				CurrentTapPos = UnityEngine.Input.GetTouch(0).position;
				// If the previous event did not have exactly one finger (a fresh press or the end
				// of a pinch), the baseline is reset so the first frame does not jump.
				if(LastTouchCount != 1)
				{
					LastTapPos = CurrentTapPos;
				}
				
				UnityEngine.Vector3 TmpVector3 = CurrentTapPos - LastTapPos;
				// Dis uses the full move length times 35, but its sign comes only from x. A
				// 2-pixel move to the right gives -70 degrees per second, or -1.4 degrees at a
				// 0.02 s step; a purely vertical move turns the model the positive way.
				float Dis = TmpVector3.magnitude * 35.0f;

				if(false == OnRotateUpDown)
				{
					if(CurrentTapPos.x > LastTapPos.x)
					{
						Dis *= (-1.0f);
					}
					
					Tf_Parent.Rotate(UnityEngine.Vector3.up * Dis * UnityEngine.Time.deltaTime, UnityEngine.Space.World);
				}
				else
				{
					TmpVector3.Normalize();
					
					// In up-down mode the larger axis of the move picks either the yaw of
					// Tf_Parent or a turn of Tf_Child.
					if(UnityEngine.Mathf.Abs(TmpVector3.x) > UnityEngine.Mathf.Abs(TmpVector3.y))
					{
						if(CurrentTapPos.x > LastTapPos.x)
						{
							Dis *= (-1.0f);
						}
						
						float LimitAngle = 45.0f;
						UnityEngine.Vector3 TmpVec = Tf_Parent.eulerAngles;
						TmpVec.y += Dis * UnityEngine.Time.deltaTime;
						// eulerAngles.y lies in 0 to 360, so this limits the yaw to within 45
						// degrees of zero: 100 becomes 45 and 300 becomes 315.
						if(TmpVec.y >= 180.0f && TmpVec.y < (360.0f - LimitAngle))
						{
							TmpVec.y = 360.0f - LimitAngle;
						}
						else if(TmpVec.y < 180.0f && TmpVec.y > LimitAngle)
						{
							TmpVec.y = LimitAngle;
						}
						Tf_Parent.eulerAngles = TmpVec;
					}
					else
					{
						if(CurrentTapPos.y > LastTapPos.y)
						{
							Dis *= (-1.0f);
						}
						
						Tf_Child.Rotate(UnityEngine.Vector3.up * Dis * UnityEngine.Time.deltaTime, UnityEngine.Space.Self);
						
						// After the turn, if the child's local x angle is at least 359 or lies in
						// 0 to 180, the child snaps to one of two fixed poses, chosen by whether
						// its local y is under 90.
						if(Tf_Child.localEulerAngles.x >= 359 || (Tf_Child.localEulerAngles.x < 180 && Tf_Child.localEulerAngles.x >= 0))
						{
							if(Tf_Child.localEulerAngles.y < 90.0f)
							{
								Tf_Child.localEulerAngles = new UnityEngine.Vector3(359.0f, 0, 90.0f);
							}
							else
							{
								Tf_Child.localEulerAngles = new UnityEngine.Vector3(359.0f, 180.0f, 270.0f);
							}
						}
					}
				}
				
				LastTapPos = CurrentTapPos;
				
				TimeTouch += UnityEngine.Time.deltaTime;
			}
			else if(TouchCount == 2)
			{
				if(OnTouchZoomInOut)
				{
					CurrentTouchDistance = UnityEngine.Vector3.Distance(UnityEngine.Input.GetTouch(0).position, UnityEngine.Input.GetTouch(1).position);
				
					if(InitTouch == false)
					{
						// Each 20-pixel change in finger spread makes one ModifyChild step and
						// becomes the new reference; smaller changes are ignored.
						if(UnityEngine.Mathf.Abs(CurrentTouchDistance - LastTouchDistance) >= 20.0f)
						{
							if(CurrentTouchDistance > LastTouchDistance)
							{
								ModifyChild(1, true);
							}			
							else
							{
								ModifyChild(-1, true);
							}
							
							LastTouchDistance = CurrentTouchDistance;
						}
					}
					else
					{
						// The first two-finger event only records the starting spread; InitTouch
						// is set back to true on release.
						InitTouch = false;
						LastTouchDistance = CurrentTouchDistance;
					}
				}
				
				TimeTouch = 0.0f;
			}
			
			LastTouchCount = TouchCount;
		}		
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			LastTouchCount = 0;
			InitTouch = true;
			
			// Releasing after no more than 0.25 s of one-finger drag calls TapListener; a press
			// with no drag frames also counts.
			if(TimeTouch <= 0.25f)
			{
				TapListener();
			}
			
			TimeTouch = 0.0f;
        }
	}
	
	void ZoomInDelegate(ref POINTER_INFO ptr)
	{
		// Press, hold and drag events all call ModifyChild, so holding a zoom button keeps zooming
		// every event.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS || ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE || ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
        {
			ModifyChild(1, false);
		}
	}
	
	void ZoomOutDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS || ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE || ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
        {
			ModifyChild(-1, false);
		}
	}

	void ModifyChild(int Direction, bool ByTouch)
	{
		// Returns when there is no child or the scale range is zero, which keeps SetChildSize from
		// dividing by zero.
		if(Tf_Child == null || MaxScale - MinScale == 0.0f)
		{
			return ;
		}

		OnZoom = true;
			
		// The speed is proportional to the range. With MinScale 1 and MaxScale 3 a pinch gives 2 ×
		// 3 = 6 per second, so a 0.02 s step adds 0.12 to TargetScale, which is then kept within 1
		// to 3.
		float ZoomSpeed = Direction * (MaxScale - MinScale);		
		if(ByTouch)
		{
			ZoomSpeed *= 3.0f;
		}
		
		TargetScale += UnityEngine.Time.deltaTime * ZoomSpeed;			
		
		if(TargetScale >= MaxScale)
		{
			TargetScale = MaxScale;
		}
		else if(TargetScale <= MinScale)
		{
			TargetScale = MinScale;
		}
	}
	
	protected void UpdateZoomInOut()
	{
		if(OnZoom)
		{
			// A factor of deltaTime × 15 closes about 30% of the gap per 0.02 s step; easing stops
			// once within 0.05.
			TmpScale = UnityEngine.Mathf.Lerp(TmpScale, TargetScale, UnityEngine.Time.deltaTime * 15.0f);
			SetChildSize(TmpScale);
			
			if(UnityEngine.Mathf.Abs(TmpScale - TargetScale) <= 0.05f)
			{
				OnZoom = false;
			}
		}
	}
	
	public void SetChildSize(float tmpScale)
	{		
		if(Tf_Child == null || MaxScale - MinScale == 0.0f)
		{
			return ;
		}
		
		TmpScale = tmpScale;
		
		Tf_Child.localScale = UnityEngine.Vector3.one * TmpScale;
		
		// t maps the scale onto the height range. With MinScale 1, MaxScale 3 and scale 2, t is
		// 0.5, so y sits halfway between MinHeight and MaxHeight; Mathf.Lerp clamps t to 0 to 1.
		float t = (TmpScale - MinScale) / (MaxScale - MinScale);
		UnityEngine.Vector3 tmpPos = Tf_Child.localPosition;
		tmpPos.y = UnityEngine.Mathf.Lerp(MinHeight, MaxHeight, t);
		Tf_Child.localPosition = tmpPos;
	}
	
	public void RemoveAll()
	{
		RemoveAllListener();	
	}
	
	protected virtual void RemoveAllListener()
	{
	}
	
	protected virtual void PressListener()
	{
	}
	
	protected virtual void TapListener()
	{
	}
}
