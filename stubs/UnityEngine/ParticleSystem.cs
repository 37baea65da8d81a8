// Stand-in for Unity's UnityEngine.ParticleSystem and the legacy ParticleEmitter: components that keep their play and emission state; no particles exist.
using System;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		private bool m_Playing;
		private bool m_EnableEmission = true;

		public bool enableEmission
		{
			get { return m_EnableEmission; }
			set { m_EnableEmission = value; }
		}

		public bool isPlaying
		{
			get { return m_Playing; }
		}

		public void Play()
		{
			m_Playing = true;
		}

		public void Stop()
		{
			m_Playing = false;
		}
	}

	public class ParticleEmitter : Component
	{
		// Emits a burst; the stand-in has no particles to make.
		public void Emit()
		{
		}
	}
}
