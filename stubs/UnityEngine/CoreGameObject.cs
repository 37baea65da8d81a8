// Stand-in for Unity's UnityEngine.GameObject: a named, tagged, activatable holder of components in a scene.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal Transform transformComponent;
		internal bool activeSelfFlag = true;
		internal string tagName = "Untagged";
		internal int layerIndex;
		// An asset (a prefab-like object loaded from Resources or a bundle): not in any scene, gets no messages.
		internal bool isAsset;
		// A blank placeholder: GetComponent of a component type it lacks adds that component.
		internal bool isPlaceholder;
		internal SceneData sceneData;
		internal long serial;
		// An object of the host's scene table (a scene's manager or popup): the one its type's references are wired to.
		internal bool isSceneObject;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		internal GameObject(string name, bool asAsset)
		{
			this.name = name;
			isAsset = asAsset;
			transformComponent = new Transform();
			transformComponent.owner = this;
			components.Add(transformComponent);
			EngineRuntime.RegisterGameObject(this);
		}

		public Transform transform
		{
			get { return transformComponent; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return activeSelfFlag; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || isAsset)
					return false;
				GameObject go = this;
				while ((object)go != null)
				{
					if (!go.activeSelfFlag)
						return false;
					Transform p = go.transformComponent.parentTransform;
					go = (object)p == null ? null : p.owner;
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (destroyed || activeSelfFlag == value)
				return;
			activeSelfFlag = value;
			EngineRuntime.RefreshActivation(this);
		}

		public string tag
		{
			get { return tagName; }
			// Any tag string is accepted here, and null becomes "Untagged", unlike Unity, which
			// throws when the tag is not defined in the tag manager.
			set { tagName = value ?? "Untagged"; }
		}

		public bool CompareTag(string tag)
		{
			// A plain string comparison, unlike Unity, which also logs an error when the tag is
			// not a defined tag.
			return tagName == tag;
		}

		public int layer
		{
			get { return layerIndex; }
			// Any int is stored, unlike Unity, which takes only layers 0 to 31 and logs an error
			// for others.
			set { layerIndex = value; }
		}

		public Scene scene
		{
			get { return new Scene(sceneData); }
		}

		// Components.
		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			return EngineRuntime.AddComponent(this, componentType, false);
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			for (int i = 0; i < components.Count; i++)
			{
				Component c = components[i];
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			}
			// Unity returns null for a missing component; this stub instead adds one when the
			// object is a blank placeholder.
			if (isPlaceholder && !destroyed)
				return EngineRuntime.AddPlaceholderComponent(this, type);
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			for (int i = 0; i < components.Count; i++)
				if (!components[i].destroyed && components[i] is T)
					list.Add((T)(object)components[i]);
			return list.ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			for (int i = 0; i < components.Count; i++)
				if (!components[i].destroyed && type.IsInstanceOfType(components[i]))
					list.Add(components[i]);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		}

		public Component GetComponentInChildren(Type type)
		{
			return GetComponentInChildren(type, false);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			Component found = FindInChildren(this, type, includeInactive);
			if ((object)found == null && isPlaceholder && !destroyed)
				return EngineRuntime.AddPlaceholderComponent(this, type);
			return found;
		}

		private static Component FindInChildren(GameObject go, Type type, bool includeInactive)
		{
			if (!includeInactive && !(go.isAsset ? go.activeSelfFlag : go.activeInHierarchy))
				return null;
			for (int i = 0; i < go.components.Count; i++)
			{
				Component c = go.components[i];
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			}
			List<Transform> children = go.transformComponent.children;
			for (int i = 0; i < children.Count; i++)
			{
				Component c = FindInChildren(children[i].owner, type, includeInactive);
				if ((object)c != null)
					return c;
			}
			return null;
		}

		public T GetComponentInParent<T>()
		{
			return (T)(object)GetComponentInParent(typeof(T));
		}

		public Component GetComponentInParent(Type type)
		{
			Transform t = transformComponent;
			while ((object)t != null)
			{
				GameObject go = t.owner;
				if (go.activeInHierarchy || go.isAsset)
				{
					for (int i = 0; i < go.components.Count; i++)
					{
						Component c = go.components[i];
						if (!c.destroyed && type.IsInstanceOfType(c))
							return c;
					}
				}
				t = t.parentTransform;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(this, includeInactive, list);
			return list.ToArray();
		}

		private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !(go.isAsset ? go.activeSelfFlag : go.activeInHierarchy))
				return;
			for (int i = 0; i < go.components.Count; i++)
			{
				Component c = go.components[i];
				if (!c.destroyed && c is T)
					list.Add((T)(object)c);
			}
			List<Transform> children = go.transformComponent.children;
			for (int i = 0; i < children.Count; i++)
				CollectInChildren(children[i].owner, includeInactive, list);
		}

		// Messages: calls the named method (public or not) on every MonoBehaviour of the object.
		public void SendMessage(string methodName)
		{
			EngineMessages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			EngineMessages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			EngineMessages.Send(this, methodName, value, true, options);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			EngineMessages.Send(this, methodName, null, false, options);
		}

		public void BroadcastMessage(string methodName)
		{
			EngineMessages.Broadcast(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			EngineMessages.Broadcast(this, methodName, parameter, true, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			EngineMessages.Broadcast(this, methodName, parameter, true, options);
		}

		public void SendMessageUpwards(string methodName)
		{
			EngineMessages.Upwards(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string methodName, object value)
		{
			EngineMessages.Upwards(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			EngineMessages.Upwards(this, methodName, value, true, options);
		}

		// Find: an active object by name, or by path "a/b/c" from a root object.
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			string path = name;
			bool rootOnly = path.StartsWith("/");
			if (rootOnly)
				path = path.Substring(1);
			string[] parts = path.Split('/');
			foreach (GameObject go in EngineRuntime.SceneGameObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				if (go.name != parts[parts.Length - 1])
					continue;
				// Check the path upwards.
				Transform t = go.transformComponent;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0; i--)
				{
					t = t.parentTransform;
					if ((object)t == null || t.owner.name != parts[i])
					{
						ok = false;
						break;
					}
				}
				if (ok && rootOnly && (object)t.parentTransform != null)
					ok = false;
				if (ok)
					return go;
			}
			return null;
		}
	}
}
