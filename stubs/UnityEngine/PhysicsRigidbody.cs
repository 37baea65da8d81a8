// Stand-in for Unity's UnityEngine.Rigidbody, ForceMode, Collision and CharacterJoint: bodies keep their values and forces change the velocity; nothing moves them (no simulation).
using System;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Acceleration = 5,
		Impulse = 1,
		VelocityChange = 2
	}

	public class Rigidbody : Component
	{
		private Vector3 m_Velocity = Vector3.zero;
		private bool m_IsKinematic;
		private bool m_UseGravity = true;
		private float m_Mass = 1f;

		public Vector3 velocity
		{
			get { return m_Velocity; }
			set { m_Velocity = value; }
		}

		public bool isKinematic
		{
			get { return m_IsKinematic; }
			set { m_IsKinematic = value; }
		}

		public bool useGravity
		{
			get { return m_UseGravity; }
			set { m_UseGravity = value; }
		}

		public float mass
		{
			get { return m_Mass; }
			set { m_Mass = value; }
		}

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		// The velocity change one physics step of this force gives, by mode (a kinematic body ignores forces).
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (m_IsKinematic)
			{
				return;
			}
			float mass = m_Mass > 0f ? m_Mass : 1f;
			switch (mode)
			{
				case ForceMode.Force:
					m_Velocity += force * (Time.fixedDeltaTime / mass);
					break;
				case ForceMode.Acceleration:
					m_Velocity += force * Time.fixedDeltaTime;
					break;
				case ForceMode.Impulse:
					m_Velocity += force / mass;
					break;
				case ForceMode.VelocityChange:
					m_Velocity += force;
					break;
			}
		}

		// A force given in the body's own axes.
		public void AddRelativeForce(Vector3 force)
		{
			Transform t = transform;
			AddForce(t != null ? t.rotation * force : force, ForceMode.Force);
		}
	}

	// What OnCollisionEnter receives; the stand-in never simulates contacts, so no one sends it.
	public class Collision
	{
		internal Collider m_Collider;

		public Collider collider
		{
			get { return m_Collider; }
		}

		public GameObject gameObject
		{
			get { return m_Collider != null ? m_Collider.gameObject : null; }
		}
	}

	public class Joint : Component
	{
	}

	public class CharacterJoint : Joint
	{
	}
}
