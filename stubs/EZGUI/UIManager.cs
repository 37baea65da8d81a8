// Stand-in for EZ GUI's UIManager: the input lock (LockInput/UnlockInput count) that refuses taps, with this project's AddBtnIgnore and OnlyCanTouchButton to let chosen buttons through, and whether a pointer went to the UI this frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIManager : MonoBehaviour
{
	private static UIManager s_Instance;

	// The scene's UIManager; one is made when the scene has none.
	public static UIManager instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = (UIManager)FindObjectOfType(typeof(UIManager));
				if (s_Instance == null)
					s_Instance = new GameObject("UIManager").AddComponent<UIManager>();
			}
			return s_Instance;
		}
	}

	public int inputLockCount;

	// This project's own addition: while set, it is the only button a touch reaches (besides the ignore list).
	public UIButton OnlyCanTouchButton;

	protected List<UIButton> ignoreButtons = new List<UIButton>();
	protected bool pointerHitUI;

	public bool blockInput
	{
		get { return inputLockCount > 0; }
	}

	void Awake()
	{
		if (s_Instance == null)
			s_Instance = this;
	}

	void OnDestroy()
	{
		if (s_Instance == this)
			s_Instance = null;
	}

	void LateUpdate()
	{
		pointerHitUI = false;
	}

	public void LockInput()
	{
		++inputLockCount;
	}

	public void UnlockInput()
	{
		if (inputLockCount > 0)
			--inputLockCount;
	}

	// This project's own addition: the button still takes touches while input is locked.
	public void AddBtnIgnore(UIButton btn)
	{
		ignoreButtons.RemoveAll(b => b == null);
		if (btn != null && !ignoreButtons.Contains(btn))
			ignoreButtons.Add(btn);
	}

	// True when a control took pointer input this frame.
	public bool DidAnyPointerHitUI()
	{
		return pointerHitUI;
	}

	// Whether a touch reaches the control now.
	public bool CanTouch(IUIObject control)
	{
		UIButton btn = control as UIButton;
		if (btn != null && ignoreButtons.Contains(btn))
			return true;
		if (OnlyCanTouchButton != null)
			return btn != null && btn == OnlyCanTouchButton;
		return !blockInput;
	}

	internal void PointerHit()
	{
		pointerHitUI = true;
	}

	// Calls the script's method of that name with no arguments (a coroutine is started), as EZ GUI's
	// controls do; false when there is no such method.
	internal static bool InvokeByName(MonoBehaviour script, string methodName)
	{
		if (script == null || string.IsNullOrEmpty(methodName))
			return false;
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = script.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(methodName, flags, null, Type.EmptyTypes, null);
			if (m == null)
				continue;
			object result;
			try
			{
				result = m.Invoke(script, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return true;
			}
			IEnumerator routine = result as IEnumerator;
			if (routine != null)
				script.StartCoroutine(routine);
			return true;
		}
		Debug.Log("Trying to Invoke method: " + script.GetType().Name + "." + methodName + " couldn't be called.");
		return false;
	}
}
