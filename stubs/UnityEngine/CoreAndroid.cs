// Stand-in for Unity's UnityEngine.AndroidJavaObject, AndroidJavaClass and AndroidJavaRunnable: there is no Java here; calls are logged and return the default.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Every argument passed to a constructor or a call is ignored, and Dispose frees nothing, as
	/// no Java object ever exists.
	/// </summary>
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject : IDisposable
	{
		protected string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Debug.Log("AndroidJavaObject: new " + className + " (no Java in the stand-in)");
		}

		public T GetStatic<T>(string fieldName)
		{
			Debug.Log("AndroidJavaObject: " + className + "." + fieldName + " (no Java in the stand-in)");
			return default(T);
		}

		public void Call(string methodName, params object[] args)
		{
			Debug.Log("AndroidJavaObject: " + className + "." + methodName + "() (no Java in the stand-in)");
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			Debug.Log("AndroidJavaObject: " + className + "." + methodName + "() (no Java in the stand-in)");
			return default(T);
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
