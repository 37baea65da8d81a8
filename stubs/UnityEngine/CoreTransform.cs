// Stand-in for Unity's UnityEngine.Transform and RectTransform: local position/rotation/scale, the parent/child hierarchy, and world values through the parent chain.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1
	}

	public class Transform : Component, IEnumerable
	{
		internal Vector3 localPos = new Vector3(0f, 0f, 0f);
		internal Quaternion localRot = new Quaternion(0f, 0f, 0f, 1f);
		internal Vector3 localScl = new Vector3(1f, 1f, 1f);
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		// Local values.
		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Quaternion localRotation
		{
			get { return localRot; }
			set { localRot = value; }
		}

		public Vector3 localScale
		{
			get { return localScl; }
			set { localScl = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRot.eulerAngles; }
			set { localRot = Quaternion.Euler(value); }
		}

		// World values.
		public Vector3 position
		{
			get { return (object)parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = (object)parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = (object)parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScl;
				for (Transform t = parentTransform; (object)t != null; t = t.parentTransform)
					s = Vector3.Scale(s, t.localScl);
				return s;
			}
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		/// <summary>
		/// This is read-only here, whereas Unity's right and up can also be set.
		/// </summary>
		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(localPos, localRot, localScl);
				return (object)parentTransform == null ? local : parentTransform.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get { return localToWorldMatrix.inverse; }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			for (Transform t = this; (object)t != null; t = t.parentTransform)
				point = t.localRot * Vector3.Scale(t.localScl, point) + t.localPos;
			return point;
		}

		public Vector3 TransformPoint(float x, float y, float z)
		{
			return TransformPoint(new Vector3(x, y, z));
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			List<Transform> chain = new List<Transform>();
			for (Transform t = this; (object)t != null; t = t.parentTransform)
				chain.Add(t);
			for (int i = chain.Count - 1; i >= 0; i--)
			{
				Transform t = chain[i];
				point = Quaternion.Inverse(t.localRot) * (point - t.localPos);
				point = new Vector3(Divide(point.x, t.localScl.x), Divide(point.y, t.localScl.y), Divide(point.z, t.localScl.z));
			}
			return point;
		}

		private static float Divide(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public Vector3 InverseTransformDirection(Vector3 direction)
		{
			return Quaternion.Inverse(rotation) * direction;
		}

		// Movement.
		public void Translate(Vector3 translation)
		{
			Translate(translation, Space.Self);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			if (relativeTo == Space.World)
				position = position + translation;
			else
				position = position + TransformDirection(translation);
		}

		public void Rotate(Vector3 eulerAngles)
		{
			Rotate(eulerAngles, Space.Self);
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self)
				localRot = localRot * q;
			else
				rotation = q * rotation;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			Vector3 pos = position;
			position = point + q * (pos - point);
			rotation = q * rotation;
		}

		public void LookAt(Vector3 worldPosition)
		{
			LookAt(worldPosition, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 1e-10f)
				rotation = Quaternion.LookRotation(dir, worldUp);
		}

		public void LookAt(Transform target)
		{
			if ((object)target != null)
				LookAt(target.position, Vector3.up);
		}

		// Hierarchy.
		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (ReferenceEquals(newParent, parentTransform))
				return;
			if ((object)newParent != null)
			{
				for (Transform t = newParent; (object)t != null; t = t.parentTransform)
				{
					if (ReferenceEquals(t, this))
					{
						Debug.LogError("SetParent: a transform cannot be the parent of itself or of its own parent");
						return;
					}
				}
			}
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;
			if ((object)parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = newParent;
			if ((object)newParent != null)
				newParent.children.Add(this);
			if (worldPositionStays)
			{
				position = worldPos;
				rotation = worldRot;
				Vector3 ps = (object)newParent == null ? Vector3.one : newParent.lossyScale;
				localScl = new Vector3(Divide(worldScale.x, ps.x), Divide(worldScale.y, ps.y), Divide(worldScale.z, ps.z));
			}
			EngineRuntime.OnParentChanged(this);
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while ((object)t.parentTransform != null)
					t = t.parentTransform;
				return t;
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here, while Unity
		/// throws its own child-out-of-bounds exception.
		/// </summary>
		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform Find(string name)
		{
			if (name == null)
				return null;
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
				{
					if (!c.destroyed && c.owner.name == part)
					{
						next = c;
						break;
					}
				}
				if ((object)next == null)
					return null;
				t = next;
			}
			return t;
		}

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; (object)t != null; t = t.parentTransform)
				if (ReferenceEquals(t, parent))
					return true;
			return false;
		}

		/// <summary>
		/// This walks a copy of the child list, whereas Unity's enumerator reads the live children
		/// by index, so reparenting during a loop behaves differently.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}

	public sealed class RectTransform : Transform
	{
		internal Vector2 size = new Vector2(100f, 100f);
		internal Vector2 pivotPoint = new Vector2(0.5f, 0.5f);

		/// <summary>
		/// Here sizeDelta is the whole size, and rect follows from it alone; in Unity, sizeDelta
		/// equals the size only when the anchors coincide.
		/// </summary>
		public Vector2 sizeDelta
		{
			get { return size; }
			set { size = value; }
		}

		public Vector2 pivot
		{
			get { return pivotPoint; }
			set { pivotPoint = value; }
		}

		public Rect rect
		{
			get { return new Rect(-pivotPoint.x * size.x, -pivotPoint.y * size.y, size.x, size.y); }
		}

		// Gives the object a RectTransform in place of its Transform (as a UI object has), keeping position and hierarchy.
		internal static RectTransform Ensure(GameObject go)
		{
			RectTransform rt = go.transformComponent as RectTransform;
			if ((object)rt != null)
				return rt;
			Transform old = go.transformComponent;
			rt = new RectTransform();
			rt.owner = go;
			rt.localPos = old.localPos;
			rt.localRot = old.localRot;
			rt.localScl = old.localScl;
			rt.parentTransform = old.parentTransform;
			rt.children = old.children;
			foreach (Transform c in rt.children)
				c.parentTransform = rt;
			if ((object)old.parentTransform != null)
			{
				int i = old.parentTransform.children.IndexOf(old);
				old.parentTransform.children[i] = rt;
			}
			int ci = go.components.IndexOf(old);
			go.components[ci] = rt;
			go.transformComponent = rt;
			old.owner = null;
			old.destroyed = true;
			return rt;
		}
	}
}
