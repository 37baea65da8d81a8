// Stand-in for Apex Path's Apex.UnityExtensions: As<T>, a component lookup on the same object, optionally its parents or children.
using UnityEngine;

namespace Apex
{
	public static class UnityExtensions
	{
		/// <summary>
		/// The T on the component's own object; failing that, on its parents when searchParent is
		/// set, then on its children when searchChildren is set. Null when none is found.
		/// </summary>
		public static T As<T>(this Component component, bool searchParent = false, bool searchChildren = false) where T : Component
		{
			if(component == null)
			{
				return null;
			}

			T found = component.GetComponent<T>();
			if(found != null)
			{
				return found;
			}

			if(searchParent)
			{
				for(Transform parent = component.transform.parent; parent != null; parent = parent.parent)
				{
					found = parent.GetComponent<T>();
					if(found != null)
					{
						return found;
					}
				}
			}

			if(searchChildren)
			{
				T[] children = component.GetComponentsInChildren<T>();
				if(children != null && children.Length > 0)
				{
					return children[0];
				}
			}

			return null;
		}
	}
}
