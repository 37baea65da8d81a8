// Stand-in for Unity's UnityEngine.Renderer, SkinnedMeshRenderer, TrailRenderer and LineRenderer: components that keep their enabled flag, material, trail settings and line points; nothing is drawn.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		private bool m_Enabled = true;
		private Material m_Material;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		// The renderer's own material; made on first use when none is set, as Unity instantiates one.
		public Material material
		{
			get
			{
				if ((object)m_Material == null)
				{
					m_Material = new Material();
					m_Material.name = (gameObject != null ? gameObject.name : "") + " (Instance)";
					m_Material.mainTexture = new Texture2D(1, 1);	// the renderer's art is missing: a blank texture
				}
				return m_Material;
			}
			set { m_Material = value; }
		}
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class TrailRenderer : Renderer
	{
		private float m_Time = 5f;

		// How long, in seconds, the trail's tail lasts.
		public float time
		{
			get { return m_Time; }
			set { m_Time = value; }
		}

		// Removes the trail's points; the stand-in keeps none.
		public void Clear()
		{
		}
	}

	public class LineRenderer : Renderer
	{
		private Vector3[] m_Positions = new Vector3[2];

		// Sets point index of the line (the line grows to hold it).
		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0)
			{
				throw new ArgumentOutOfRangeException("index");
			}
			if (m_Positions == null)
			{
				m_Positions = new Vector3[2];
			}
			if (index >= m_Positions.Length)
			{
				Array.Resize(ref m_Positions, index + 1);
			}
			m_Positions[index] = position;
		}

		public Vector3 GetPosition(int index)
		{
			if (m_Positions == null || index < 0 || index >= m_Positions.Length)
			{
				return Vector3.zero;
			}
			return m_Positions[index];
		}
	}
}
