// Stand-in for Unity's UnityEngine.Component and UnityEngine.Behaviour: a part of a GameObject (lookups go to its object), and a part that can be enabled.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only transform and name check for a missing owner, and the name is kept on the component
	/// itself in that case; every other member goes straight to the owner.
	/// </summary>
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return (object)owner != null ? owner.transformComponent : null; }
		}

		public override string name
		{
			get { return (object)owner != null ? owner.name : base.name; }
			set
			{
				if ((object)owner != null)
					owner.name = value;
				else
					base.name = value;
			}
		}

		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public bool CompareTag(string tag)
		{
			return owner.CompareTag(tag);
		}

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return owner.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return owner.GetComponents<T>();
		}

		public Component[] GetComponents(Type type)
		{
			return owner.GetComponents(type);
		}

		public T GetComponentInChildren<T>()
		{
			return owner.GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return owner.GetComponentInChildren<T>(includeInactive);
		}

		public Component GetComponentInChildren(Type type)
		{
			return owner.GetComponentInChildren(type, false);
		}

		public T GetComponentInParent<T>()
		{
			return owner.GetComponentInParent<T>();
		}

		public Component GetComponentInParent(Type type)
		{
			return owner.GetComponentInParent(type);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return owner.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return owner.GetComponentsInChildren<T>(includeInactive);
		}

		public void SendMessage(string methodName)
		{
			owner.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			owner.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			owner.SendMessage(methodName, value, options);
		}

		public void BroadcastMessage(string methodName)
		{
			owner.BroadcastMessage(methodName);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			owner.BroadcastMessage(methodName, parameter);
		}

		public void SendMessageUpwards(string methodName)
		{
			owner.SendMessageUpwards(methodName);
		}

		public void SendMessageUpwards(string methodName, object value)
		{
			owner.SendMessageUpwards(methodName, value);
		}
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			// Only a change on a MonoBehaviour that has an owner and is not destroyed is passed on
			// for a refresh; other Behaviours, such as AudioSource here, only store the flag.
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if ((object)mb != null && (object)owner != null && !destroyed)
					EngineRuntime.RefreshBehaviour(mb);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return isEnabled && (object)owner != null && owner.activeInHierarchy; }
		}
	}
}
