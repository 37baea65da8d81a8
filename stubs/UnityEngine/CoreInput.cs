// Stand-in for Unity's UnityEngine.Input, Touch, TouchPhase and KeyCode: touches, mouse button 0 and keys come from the host's typed input
// (EngineLoop.Touch/Drag/Key), each for one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		internal int m_FingerId;
		internal Vector2 m_Position;
		internal Vector2 m_PositionDelta;
		internal float m_TimeDelta;
		internal int m_TapCount;
		internal TouchPhase m_Phase;

		public int fingerId { get { return m_FingerId; } set { m_FingerId = value; } }
		public Vector2 position { get { return m_Position; } set { m_Position = value; } }
		public Vector2 deltaPosition { get { return m_PositionDelta; } set { m_PositionDelta = value; } }
		public float deltaTime { get { return m_TimeDelta; } set { m_TimeDelta = value; } }
		public int tapCount { get { return m_TapCount; } set { m_TapCount = value; } }
		public TouchPhase phase { get { return m_Phase; } set { m_Phase = value; } }
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Clear = 12,
		Return = 13,
		Pause = 19,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
		Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		Delete = 127,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Insert = 277,
		Home = 278,
		End = 279,
		PageUp = 280,
		PageDown = 281,
		F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
		RightShift = 303,
		LeftShift = 304,
		RightControl = 305,
		LeftControl = 306,
		RightAlt = 307,
		LeftAlt = 308,
		Menu = 319,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325
	}

	public static class Input
	{
		private class Scheduled
		{
			public int frame;
			public bool isKey;
			public KeyCode key;
			public bool keyDown;
			public Touch touch;
		}

		private static List<Scheduled> scheduled = new List<Scheduled>();
		private static List<Touch> frameTouches = new List<Touch>();
		private static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		private static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		private static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		private static bool mouseDown;
		private static bool mouseHeld;
		private static bool mouseUp;
		private static Vector2 lastTouchPosition = new Vector2(0f, 0f);
		private static Vector3 mousePos = new Vector3(0f, 0f, 0f);

		internal static void ResetAll()
		{
			scheduled.Clear();
			frameTouches.Clear();
			keysDown.Clear();
			keysHeld.Clear();
			keysUp.Clear();
			mouseDown = mouseHeld = mouseUp = false;
			lastTouchPosition = new Vector2(0f, 0f);
			mousePos = new Vector3(0f, 0f, 0f);
		}

		private static void AddTouch(int frame, Vector2 position, Vector2 delta, TouchPhase phase)
		{
			Scheduled s = new Scheduled();
			s.frame = frame;
			s.touch.m_Position = position;
			s.touch.m_PositionDelta = delta;
			s.touch.m_Phase = phase;
			s.touch.m_TapCount = 1;
			scheduled.Add(s);
		}

		internal static void QueueTouch(Vector2 position)
		{
			int next = EngineRuntime.frameCount + 1;
			AddTouch(next, position, new Vector2(0f, 0f), TouchPhase.Began);
			AddTouch(next + 1, position, new Vector2(0f, 0f), TouchPhase.Ended);
			lastTouchPosition = position;
		}

		internal static void QueueDrag(Vector2 delta)
		{
			int next = EngineRuntime.frameCount + 1;
			lastTouchPosition = lastTouchPosition + delta;
			AddTouch(next, lastTouchPosition, delta, TouchPhase.Moved);
		}

		internal static void QueueKey(KeyCode key)
		{
			int next = EngineRuntime.frameCount + 1;
			Scheduled down = new Scheduled();
			down.frame = next;
			down.isKey = true;
			down.key = key;
			down.keyDown = true;
			scheduled.Add(down);
			Scheduled up = new Scheduled();
			up.frame = next + 1;
			up.isKey = true;
			up.key = key;
			up.keyDown = false;
			scheduled.Add(up);
		}

		// The input state of this frame, from what the host queued for it.
		internal static void BeginFrame(int frame)
		{
			frameTouches.Clear();
			keysDown.Clear();
			keysUp.Clear();
			mouseDown = mouseHeld = mouseUp = false;
			foreach (Scheduled s in scheduled.ToArray())
			{
				if (s.frame > frame)
					continue;
				scheduled.Remove(s);
				if (s.isKey)
				{
					if (s.keyDown)
					{
						keysDown.Add(s.key);
						keysHeld.Add(s.key);
					}
					else
					{
						keysHeld.Remove(s.key);
						keysUp.Add(s.key);
					}
					continue;
				}
				Touch t = s.touch;
				t.m_FingerId = frameTouches.Count;
				t.m_TimeDelta = Time.unscaledDeltaTime;
				frameTouches.Add(t);
				mousePos = new Vector3(t.m_Position.x, t.m_Position.y, 0f);
				if (t.m_Phase == TouchPhase.Began)
					mouseDown = true;
				if (t.m_Phase == TouchPhase.Ended || t.m_Phase == TouchPhase.Canceled)
					mouseUp = true;
				else
					mouseHeld = true;
			}
		}

		public static int touchCount
		{
			get { return frameTouches.Count; }
		}

		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= frameTouches.Count)
				throw new ArgumentException("Index out of bounds.");
			return frameTouches[index];
		}

		public static Touch[] touches
		{
			get { return frameTouches.ToArray(); }
		}

		public static bool GetMouseButton(int button)
		{
			// Only button 0 is ever down in this stub, fed by typed touches, unlike Unity, which
			// also reports buttons 1 and 2.
			return button == 0 && mouseHeld;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && mouseDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && mouseUp;
		}

		public static Vector3 mousePosition
		{
			get { return mousePos; }
		}

		public static bool GetKey(KeyCode key)
		{
			// Mouse buttons do not show up as KeyCode.Mouse0 to Mouse2 here, unlike Unity, whose
			// GetKey also reports them.
			return keysHeld.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return keysUp.Contains(key);
		}
	}
}
