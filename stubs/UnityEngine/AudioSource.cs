// Stand-in for Unity's UnityEngine.AudioClip and AudioSource: clips with a length, sources that keep their settings and track play state on the engine clock; no sound is made.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		private float m_Length = 1f;

		// Length in seconds; a blank placeholder clip lasts one second.
		public float length
		{
			get { return m_Length; }
			set { m_Length = value; }
		}
	}

	public class AudioSource : Behaviour
	{
		private AudioClip m_Clip;
		private float m_Volume = 1f;
		private float m_Pitch = 1f;
		private bool m_Mute;
		private bool m_Loop;
		private bool m_PlayOnAwake = true;
		private float m_SpatialBlend;

		// Play state: while playing, the position is m_StartTime plus the unscaled time since m_PlayedAt, times the pitch.
		private bool m_Playing;
		private float m_PlayedAt;
		private float m_StartTime;

		public AudioClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp01(value); }
		}

		public float pitch
		{
			get { return m_Pitch; }
			set
			{
				float t = time;
				m_Pitch = value;
				Restamp(t);
			}
		}

		public bool mute
		{
			get { return m_Mute; }
			set { m_Mute = value; }
		}

		public bool loop
		{
			get { return m_Loop; }
			set
			{
				float t = time;
				m_Loop = value;
				Restamp(t);
			}
		}

		public bool playOnAwake
		{
			get { return m_PlayOnAwake; }
			set { m_PlayOnAwake = value; }
		}

		public float spatialBlend
		{
			get { return m_SpatialBlend; }
			set { m_SpatialBlend = Mathf.Clamp01(value); }
		}

		// True from Play until Stop, Pause, or (without loop) the end of the clip.
		public bool isPlaying
		{
			get
			{
				if (!m_Playing)
				{
					return false;
				}
				if (!m_Loop && Elapsed() >= ClipLength)
				{
					m_Playing = false;
					m_StartTime = 0f;
				}
				return m_Playing;
			}
		}

		// Playback position in seconds.
		public float time
		{
			get
			{
				if (!isPlaying)
				{
					return m_StartTime;
				}
				float t = Elapsed();
				float len = ClipLength;
				return len > 0f ? t % len : 0f;
			}
			set
			{
				float len = ClipLength;
				Restamp(Mathf.Clamp(value, 0f, len));
			}
		}

		public void Play()
		{
			if (m_Clip == null)
			{
				m_Playing = false;
				return;
			}
			// Playing again restarts the clip; a stopped source starts from the time set on it.
			if (isPlaying || m_StartTime >= ClipLength)
			{
				m_StartTime = 0f;
			}
			m_Playing = true;
			m_PlayedAt = Now;
		}

		public void Stop()
		{
			m_Playing = false;
			m_StartTime = 0f;
		}

		public void Pause()
		{
			if (isPlaying)
			{
				m_StartTime = time;
			}
			m_Playing = false;
		}

		// A one-off sound on top of the source's clip; it does not change the source's state.
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
		}

		private float ClipLength
		{
			get { return m_Clip != null ? m_Clip.length : 0f; }
		}

		private static float Now
		{
			get { return Time.realtimeSinceStartup; }
		}

		private float Elapsed()
		{
			return m_StartTime + (Now - m_PlayedAt) * Math.Abs(m_Pitch);
		}

		private void Restamp(float position)
		{
			m_StartTime = position;
			m_PlayedAt = Now;
		}
	}
}
