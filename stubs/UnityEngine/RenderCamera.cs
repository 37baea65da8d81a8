// Stand-in for Unity's UnityEngine.Camera: projection settings and the viewport/screen/world conversions (perspective or orthographic) from the camera's transform; nothing is drawn.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		private float m_FieldOfView = 60f;
		private float m_NearClipPlane = 0.3f;
		private float m_FarClipPlane = 1000f;
		private bool m_Orthographic;
		private float m_OrthographicSize = 5f;

		// The enabled camera tagged "MainCamera" on an active object, else the first enabled camera; null when none.
		public static Camera main
		{
			get
			{
				Object[] cameras = FindObjectsOfType(typeof(Camera));
				Camera first = null;
				for (int i = 0; i < cameras.Length; i++)
				{
					Camera cam = cameras[i] as Camera;
					if (cam == null || !cam.enabled || cam.gameObject == null || !cam.gameObject.activeInHierarchy)
					{
						continue;
					}
					if (cam.gameObject.CompareTag("MainCamera"))
					{
						return cam;
					}
					if (first == null)
					{
						first = cam;
					}
				}
				return first;
			}
		}

		// Vertical field of view in degrees.
		public float fieldOfView
		{
			get { return m_FieldOfView; }
			set { m_FieldOfView = value; }
		}

		public float nearClipPlane
		{
			get { return m_NearClipPlane; }
			set { m_NearClipPlane = value; }
		}

		public float farClipPlane
		{
			get { return m_FarClipPlane; }
			set { m_FarClipPlane = value; }
		}

		public bool orthographic
		{
			get { return m_Orthographic; }
			set { m_Orthographic = value; }
		}

		// Half the vertical size of the view in world units, for an orthographic camera.
		public float orthographicSize
		{
			get { return m_OrthographicSize; }
			set { m_OrthographicSize = value; }
		}

		// Width over height of the screen.
		public float aspect
		{
			get
			{
				float h = Screen.height;
				return h > 0f ? Screen.width / h : 1f;
			}
		}

		private Vector3 CameraPosition
		{
			get { return transform != null ? transform.position : Vector3.zero; }
		}

		private Quaternion CameraRotation
		{
			get { return transform != null ? transform.rotation : Quaternion.identity; }
		}

		// Half the height of the view at depth z in front of the camera.
		private float HalfHeightAt(float z)
		{
			if (m_Orthographic)
			{
				return m_OrthographicSize;
			}
			return z * (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		// (0,0) bottom-left to (1,1) top-right of the view; z is the distance in front of the camera.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(CameraRotation) * (position - CameraPosition);
			float halfH = HalfHeightAt(local.z);
			float halfW = halfH * aspect;
			if (Math.Abs(halfH) < 1E-12f)
			{
				return new Vector3(0.5f, 0.5f, local.z);
			}
			return new Vector3(0.5f + local.x / (2f * halfW), 0.5f + local.y / (2f * halfH), local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float z = position.z;
			float halfH = HalfHeightAt(z);
			float halfW = halfH * aspect;
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfW, (position.y - 0.5f) * 2f * halfH, z);
			return CameraPosition + CameraRotation * local;
		}

		// Pixels from the bottom-left of the screen; z is the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewport(position));
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			if (m_Orthographic)
			{
				Vector3 start = ViewportToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
				return new Ray(start, CameraRotation * Vector3.forward);
			}
			Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
			Vector3 dir = far - CameraPosition;
			return new Ray(CameraPosition + dir * m_NearClipPlane, dir);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewport(position));
		}

		private static Vector3 ScreenToViewport(Vector3 position)
		{
			float w = Screen.width;
			float h = Screen.height;
			return new Vector3(w > 0f ? position.x / w : 0f, h > 0f ? position.y / h : 0f, position.z);
		}
	}
}
