/*
 * Collects stateless static helpers for colours, array lookups, layers, number conversions, UI
 * clipping, time remaining against server time, screen positions, component copying and ID checks.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Reflection;

public class Supporter : MonoBehaviour 
{
	public static Color GetColorFromInteger(int R, int G, int B, int A = 255)
	{
		// Scales 0..255 channels to 0..1; for example, 255, 128, 0 gives about 1.0, 0.502, 0.0
		// with alpha 1.
		return new Color(((float) R) / 255.0f, ((float) G) / 255.0f, ((float) B) / 255.0f, ((float) A) / 255.0f);
	}
	
	public static int GetValueInArray(int TmpIndex, int[] valueArray)
	{
		// An index past the end yields the last element, so with {1, 2, 5} index 7 returns 5.
		if(TmpIndex < valueArray.Length)
		return valueArray[TmpIndex];
		else 
		return valueArray[valueArray.Length - 1];
	}
	
	public static float GetValueInArray(int TmpIndex, float[] valueArray)
	{
		if(TmpIndex < valueArray.Length)
		return valueArray[TmpIndex];
		else 
		return valueArray[valueArray.Length - 1];
	}
	
	public static float ConvertFromAdobeTimeToUnityTime(float AdobeTime)
	{
		return AdobeTime * 3.3333333f;
	}

	public static void CopyLayer(GameObject from, GameObject to)
	{
		// Covers the target and its active descendants, because GetComponentsInChildren without
		// includeInactive skips inactive ones.
		Transform[] childtransforms = to.GetComponentsInChildren<Transform>();
		if(childtransforms != null)
		{
			for(int i = 0; i < childtransforms.Length; i++)
			{
				childtransforms[i].gameObject.layer = from.layer;
			}
		}
	}
	
	public static void CopyLayer(int from, GameObject to)
	{
		Transform[] childtransforms = to.GetComponentsInChildren<Transform>();
		if(childtransforms != null)
		{
			for(int i = 0; i < childtransforms.Length; i++)
			{
				childtransforms[i].gameObject.layer = from;
			}
		}
	}
	
	public static void CopyLayerMask(LayerMask from, GameObject to)
	{
		Transform[] childtransforms = to.GetComponentsInChildren<Transform>();
		// The layer number is the index of the highest bit set in the LayerMask value.
		int layerIndex = 0;
		uint maskValue = (uint) from.value;
		// A mask of 8 (binary 1000) takes three shifts and gives layer 3, and 10 (binary 1010)
		// also gives 3. An empty mask gives layer 0.
		while(maskValue > 1)
		{
			maskValue >>= 1;
			layerIndex++;
		}
		if(childtransforms != null)
		{
			for(int i = 0; i < childtransforms.Length; i++)
			{
				childtransforms[i].gameObject.layer = layerIndex;
			}
		}
	}
	
	public static int Truncate (float TmpValue)
	{	
		// Nudges the value away from zero before truncating, so 2.9999995 becomes 3 and -2.9999995
		// becomes -3, while 2.5 still gives 2.
		int IntTmpValue = (int) (System.Math.Truncate(TmpValue + (TmpValue < 0 ? -0.00001f : 0.00001f)));
		return IntTmpValue;
	}

	public static float GetMB(long TmpByte)
	{
		return (float) TmpByte / 1024.0f / 1024.0f;
	}

	public static Rect GetClipplingRect(UIScrollList scrolllist)
	{
		Rect ReturnRect = new Rect();
		if(scrolllist != null)
		{
			// Centres a viewable-size rectangle on the list's position; with x at 10 and width
			// 200, it starts at -90.
			ReturnRect.x = scrolllist.transform.position.x - (scrolllist.viewableArea.x * 0.5f);
			ReturnRect.y = scrolllist.transform.position.y - (scrolllist.viewableArea.y * 0.5f);
			ReturnRect.width = scrolllist.viewableArea.x;
			ReturnRect.height = scrolllist.viewableArea.y;
		}
		
		return ReturnRect;	
	}
	
	public static void SetAllChildTextToClipping(Transform Tf_Parents, Rect ClipplingRect)
	{
		Text[] TextComponents = Tf_Parents.GetComponentsInChildren<Text>();
		if(TextComponents != null)
		{
			for(int i = 0; i < TextComponents.Length; i++)
			{
				UnityEngine.UI.Text TmpText = TextComponents[i];
				
				TmpText.SetClipRect(ClipplingRect, true);
			}
		}
	}

	public static System.TimeSpan GetRemainTime(string TmpEndTime)
    {
        // The end time must be a 14-digit yyyyMMddHHmmss string, or ParseExact throws a
        // FormatException. The result turns negative once server time passes it.
        System.DateTime TmpDateTimeWithoutTimeZone = System.DateTime.ParseExact(TmpEndTime, "yyyyMMddHHmmss", null);
        System.TimeSpan TmpRemainTime = TmpDateTimeWithoutTimeZone - GameServerManager.GetCurrentServerTime();

        return TmpRemainTime;
    }

	public static System.TimeSpan GetRemainTime(System.DateTime TmpEndTime)
    {
        System.TimeSpan TmpRemainTime = TmpEndTime - GameServerManager.GetCurrentServerTime();
        return TmpRemainTime;
    }

	public static void Debug(string strText, bool OnlyEditor)
	{
		return;
	}

	public static Vector3 GetScreePosByRate(float X, float Y, float Z)
	{
		Vector3 TmpPos = Vector3.zero;
		
		if(AManager.instance != null)
		{
			// Rates are measured from the screen centre: with width 1280, an X of 0.75 gives 320
			// and 0.5 gives 0. Without AManager the zero vector is returned.
			TmpPos.x = (X - 0.5f) * AManager.instance.ScreenWidth;
			TmpPos.y = (Y - 0.5f) * AManager.instance.ScreenHeight;
			TmpPos.z = Z;
		}
		
		return TmpPos;
	}
	
	// Clipping
	public static void ClipSpriteRoot(SpriteRoot spriteRoot, Vector2 viewableArea, Transform Tf)
	{
		if(spriteRoot != null)
		{
			Rect3D Tmp = new Rect3D();
			// Passes the top-left, top-right and bottom-left corners of a viewableArea-sized
			// rectangle centred on Tf's origin, then calls MultFast with Tf's local-to-world
			// matrix.
			Tmp.FromPoints(new Vector3(-viewableArea.x * 0.5f, viewableArea.y * 0.5f, 0), new Vector3(viewableArea.x * 0.5f, viewableArea.y * 0.5f, 0), new Vector3(-viewableArea.x * 0.5f, -viewableArea.y * 0.5f, 0));
			Tmp.MultFast(Tf.localToWorldMatrix);
			spriteRoot.ClippingRect = Tmp;
		}	
	}

	public static T CopyComponent<T>(T original, GameObject destination) where T : Component
	{
		// Adds a component of the original's runtime type and copies its public fields by
		// reflection; properties are not copied.
		System.Type type = original.GetType();
		Component copy = destination.AddComponent(type);
		System.Reflection.FieldInfo[] fields = type.GetFields();
		foreach (System.Reflection.FieldInfo field in fields)
		{
			field.SetValue(copy, field.GetValue(original));
		}
		return copy as T;
	}

	public static bool IsAvailableIDFormat(string TmpID)
	{
		bool Result = false;
		
		// The comparison is case-sensitive, so None or a single space passes.
		if(string.IsNullOrEmpty(TmpID) == false &&
		   string.Equals(TmpID, "-") == false && 
		   string.Equals(TmpID, "none") == false)
		{
			Result = true;
		}
		
		return Result;
	}
}
