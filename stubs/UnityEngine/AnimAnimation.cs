// Stand-in for Unity's legacy animation: UnityEngine.Animation, AnimationState, AnimationClip and WrapMode. States keep their settings and run on the
// game clock (Time.time): the last played state plays until its length passes at its speed (forever when looping), then the queued ones follow; nothing is posed.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public class AnimationClip : Object
	{
		private float m_Length = 1f;
		private WrapMode m_WrapMode = WrapMode.Default;

		// Length in seconds; a blank placeholder clip lasts one second.
		public float length
		{
			get { return m_Length; }
			set { m_Length = value; }
		}

		public WrapMode wrapMode
		{
			get { return m_WrapMode; }
			set { m_WrapMode = value; }
		}
	}

	public class AnimationState
	{
		internal Animation owner;
		private string m_Name = "";
		private float m_Length = 1f;
		private WrapMode m_WrapMode = WrapMode.Default;
		private float m_Speed = 1f;
		private float m_Weight;
		private bool m_Enabled;
		private AnimationClip m_Clip;

		// While enabled, time is m_Time plus the game time since m_Stamp, times the speed.
		private float m_Time;
		private float m_Stamp;

		internal AnimationState(Animation owner, string name, AnimationClip clip)
		{
			this.owner = owner;
			m_Name = name ?? "";
			m_Clip = clip;
			if (clip != null)
			{
				m_Length = clip.length;
				m_WrapMode = clip.wrapMode;
			}
		}

		public string name
		{
			get { return m_Name; }
			set { m_Name = value ?? ""; }
		}

		public AnimationClip clip
		{
			get { return m_Clip; }
		}

		public float length
		{
			get { return m_Length; }
		}

		public WrapMode wrapMode
		{
			get { return m_WrapMode; }
			set { m_WrapMode = value; }
		}

		public float speed
		{
			get { return m_Speed; }
			set
			{
				Fold();
				m_Speed = value;
			}
		}

		// Playback position in seconds; it keeps growing past the length while looping.
		public float time
		{
			get
			{
				if (!m_Enabled)
				{
					return m_Time;
				}
				float elapsed = Now - m_Stamp;
				if (elapsed <= 0f || m_Speed == 0f)
				{
					return m_Time;
				}
				return m_Time + elapsed * m_Speed;
			}
			set
			{
				m_Time = value;
				m_Stamp = Now;
			}
		}

		public float normalizedTime
		{
			get { return m_Length > 0f ? time / m_Length : 0f; }
			set { time = value * m_Length; }
		}

		public float weight
		{
			get { return m_Weight; }
			set { m_Weight = value; }
		}

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				Fold();
				m_Enabled = value;
			}
		}

		private static float Now
		{
			get { return Time.time; }
		}

		private void Fold()
		{
			float t = time;
			m_Time = t;
			m_Stamp = Now;
		}

		internal void Start(float at)
		{
			m_Time = m_Speed < 0f ? m_Length : 0f;
			m_Stamp = at;
			m_Enabled = true;
			m_Weight = 1f;
		}

		internal void StopAndRewind()
		{
			m_Enabled = false;
			m_Time = 0f;
			m_Weight = 0f;
		}

		private WrapMode EffectiveWrapMode
		{
			get
			{
				WrapMode mode = m_WrapMode;
				if (mode == WrapMode.Default && owner != null)
				{
					mode = owner.wrapMode;
				}
				return mode == WrapMode.Default ? WrapMode.Once : mode;
			}
		}

		// When a playing Once state reaches its end: the game time it ends at. False while it still plays or never ends.
		internal bool EndsBy(float now, out float endTime)
		{
			endTime = 0f;
			if (!m_Enabled || m_Speed == 0f)
			{
				return false;
			}
			WrapMode mode = EffectiveWrapMode;
			if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever)
			{
				return false;
			}
			float remaining = m_Speed > 0f ? (m_Length - m_Time) / m_Speed : m_Time / -m_Speed;
			if (float.IsNaN(remaining) || remaining < 0f)
			{
				remaining = 0f;
			}
			endTime = m_Stamp + remaining;
			return now >= endTime;
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		// Made on first use, so a copied component starts with its own states.
		private List<AnimationState> m_States;
		private Queue<AnimationState> m_Queued;
		private AnimationState m_Current;
		private AnimationClip m_Clip;
		private WrapMode m_WrapMode = WrapMode.Default;

		private List<AnimationState> states
		{
			get { return m_States ?? (m_States = new List<AnimationState>()); }
		}

		private Queue<AnimationState> queued
		{
			get { return m_Queued ?? (m_Queued = new Queue<AnimationState>()); }
		}

		// The default clip.
		public AnimationClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public WrapMode wrapMode
		{
			get { return m_WrapMode; }
			set { m_WrapMode = value; }
		}

		// The state of that name; one is made (length 1 s) when the name is new.
		public AnimationState this[string name]
		{
			get
			{
				Advance();
				return GetOrCreateState(name, null);
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState existing = FindState(newName);
			if (existing != null)
			{
				states.Remove(existing);
			}
			states.Add(new AnimationState(this, newName, clip));
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState state = FindState(name);
			return state != null ? state.clip : null;
		}

		public bool isPlaying
		{
			get
			{
				Advance();
				return m_Current != null && m_Current.enabled;
			}
		}

		public bool IsPlaying(string name)
		{
			Advance();
			return m_Current != null && m_Current.enabled && m_Current.name == name;
		}

		// Plays the state at once and stops the others (and the queue); a state already playing is not rewound.
		public bool Play(string animation)
		{
			Advance();
			queued.Clear();
			PlayNow(GetOrCreateState(animation, null), Time.time);
			return true;
		}

		public void CrossFade(string animation)
		{
			Play(animation);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		// Plays the state once the current one has finished (at once when nothing plays).
		public AnimationState CrossFadeQueued(string animation)
		{
			Advance();
			AnimationState state = GetOrCreateState(animation, null);
			if (m_Current == null || !m_Current.enabled)
			{
				PlayNow(state, Time.time);
			}
			else
			{
				queued.Enqueue(state);
			}
			return state;
		}

		public AnimationState CrossFadeQueued(string animation, float fadeLength)
		{
			return CrossFadeQueued(animation);
		}

		public void Stop()
		{
			queued.Clear();
			for (int i = 0; i < states.Count; i++)
			{
				states[i].StopAndRewind();
			}
			m_Current = null;
		}

		public IEnumerator GetEnumerator()
		{
			Advance();
			return states.ToArray().GetEnumerator();
		}

		private void PlayNow(AnimationState state, float at)
		{
			for (int i = 0; i < states.Count; i++)
			{
				if (states[i] != state)
				{
					states[i].StopAndRewind();
				}
			}
			if (!(state == m_Current && state.enabled))
			{
				state.Start(at);
			}
			m_Current = state;
		}

		// Ends a finished Once state and starts the queued ones from the moment it ended.
		private void Advance()
		{
			float now = Time.time;
			for (int guard = 0; guard < 1000 && m_Current != null; guard++)
			{
				float endTime;
				if (!m_Current.EndsBy(now, out endTime))
				{
					break;
				}
				m_Current.StopAndRewind();
				if (queued.Count == 0)
				{
					m_Current = null;
					break;
				}
				PlayNow(queued.Dequeue(), endTime);
			}
		}

		private AnimationState FindState(string name)
		{
			for (int i = 0; i < states.Count; i++)
			{
				if (states[i].name == name)
				{
					return states[i];
				}
			}
			return null;
		}

		private AnimationState GetOrCreateState(string name, AnimationClip clip)
		{
			AnimationState state = FindState(name);
			if (state == null)
			{
				state = new AnimationState(this, name, clip);
				states.Add(state);
			}
			return state;
		}
	}
}
