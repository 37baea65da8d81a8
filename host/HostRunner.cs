// The host's frame loop and typed input, as Unity's player loop and touch screen would drive the game: frames (each one
// waiting, bounded, for the answers of the requests sent before it), scene-load reports, and the commands
// touch / drag / tap / key / frames / wait. The tests drive the game through the same class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
	public static class HostRunner
	{
		// Frames the run may take in all (HOST_FRAMES).
		public static int FrameBudget = 20000;
		public static int FramesRun;
		// How long one frame waits for the answers of requests in flight before it runs.
		public static double RequestWaitSeconds = 10;
		// Frames `wait` runs at most when the command names no budget.
		public const int DefaultWaitFrames = 3000;

		private static Dictionary<string, int> loadedScenes = new Dictionary<string, int>();

		public static bool BudgetReached
		{
			get { return FramesRun >= FrameBudget; }
		}

		// The run is over: Application.Quit was called or the frame budget is spent.
		public static bool Ended
		{
			get { return EngineLoop.QuitRequested || BudgetReached; }
		}

		// Registers the scene table and loads the first scene, as the engine does at start.
		public static void Start()
		{
			FramesRun = 0;
			loadedScenes.Clear();
			SceneTable.Register();
			SceneTable.LoadFirstScene();
			ReportScenes();
		}

		// One frame, after the answers of the requests sent before it (bounded by RequestWaitSeconds). False once the
		// run is over.
		public static bool Step()
		{
			if (Ended)
				return false;
			WaitForRequests();
			EngineLoop.Frame();
			FramesRun++;
			ReportScenes();
			return !Ended;
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n && Step(); i++)
			{
			}
		}

		// Runs frames until the condition holds (checked before each frame), at most maxFrames; true when it held.
		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i <= maxFrames; i++)
			{
				if (condition())
					return true;
				if (i == maxFrames || !Step())
					break;
			}
			return condition();
		}

		private static void WaitForRequests()
		{
			if (EngineLoop.RequestsInFlight <= 0)
				return;
			Stopwatch watch = Stopwatch.StartNew();
			while (EngineLoop.RequestsInFlight > 0 && watch.Elapsed.TotalSeconds < RequestWaitSeconds)
				Thread.Sleep(1);
		}

		// Prints each scene that was loaded (or loaded again) since the last report.
		private static void ReportScenes()
		{
			Dictionary<string, int> now = new Dictionary<string, int>();
			foreach (string name in AllSceneNames())
			{
				Scene s = SceneManager.GetSceneByName(name);
				if (!s.IsValid() || !s.isLoaded)
					continue;
				now[name] = s.handle;
				int before;
				if (!loadedScenes.TryGetValue(name, out before) || before != s.handle)
					Console.WriteLine("[Host] frame " + FramesRun + ": scene " + name + " loaded");
			}
			loadedScenes = now;
		}

		private static IEnumerable<string> AllSceneNames()
		{
			foreach (string s in SceneTable.Scenes)
				yield return s;
			foreach (string s in SceneTable.MapScenes)
				yield return s;
		}

		public static bool IsSceneLoaded(string name)
		{
			Scene s = SceneManager.GetSceneByName(name);
			return s.IsValid() && s.isLoaded;
		}

		// One line of typed input; false when it is not a command.
		public static bool Execute(string line)
		{
			string[] words = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
				return true;
			switch (words[0])
			{
			case "touch":
				{
					Vector2 pos = new Vector2(Screen.width / 2f, Screen.height / 2f);
					if (words.Length >= 3)
						pos = new Vector2(ParseFloat(words[1]), ParseFloat(words[2]));
					EngineLoop.Touch(pos);
					Step();
					return true;
				}
			case "drag":
				if (words.Length < 3)
					break;
				EngineLoop.Drag(new Vector2(ParseFloat(words[1]), ParseFloat(words[2])));
				Step();
				return true;
			case "key":
				{
					KeyCode key;
					if (words.Length < 2 || !Enum.TryParse(words[1], true, out key))
						break;
					EngineLoop.Key(key);
					Step();
					return true;
				}
			case "frames":
				{
					int n;
					if (words.Length < 2 || !int.TryParse(words[1], out n))
						break;
					RunFrames(n);
					return true;
				}
			case "tap":
				if (words.Length < 2)
					break;
				Tap(words[1], words.Length >= 3 ? string.Join(" ", words, 2, words.Length - 2) : null);
				return true;
			case "wait":
				{
					int n = DefaultWaitFrames;
					if (words.Length < 2 || (words.Length >= 3 && !int.TryParse(words[2], out n)))
						break;
					Wait(words[1], n);
					return true;
				}
			}
			Console.WriteLine("[Host] unknown command: " + line.Trim() + " (touch [x y] | drag dx dy | tap Type.Method [arg] | key Name | frames N | wait Scene|Type|Type.Member [frames])");
			return false;
		}

		// What an EZ GUI button does: taps the scene's control wired to that method of that type, or else calls the method
		// (public or not) on the scene's object of the type, with the argument converted to its parameter type.
		public static bool Tap(string typeDotMethod, string arg)
		{
			int dot = typeDotMethod.LastIndexOf('.');
			if (dot <= 0 || dot == typeDotMethod.Length - 1)
			{
				Console.WriteLine("[Host] tap: expected Type.Method, got " + typeDotMethod);
				return false;
			}
			string typeName = typeDotMethod.Substring(0, dot);
			string methodName = typeDotMethod.Substring(dot + 1);
			Type type = FindType(typeName);
			if (type == null)
			{
				Console.WriteLine("[Host] tap: no type " + typeName);
				return false;
			}

			if (arg == null)
			{
				foreach (AutoSpriteControlBase control in Ranked(EngineLoop.FindAllInScene<AutoSpriteControlBase>()))
				{
					if (control.scriptWithMethodToInvoke != null && type.IsInstanceOfType(control.scriptWithMethodToInvoke)
						&& control.methodToInvoke == methodName)
					{
						bool taken = control.Tap();
						Console.WriteLine("[Host] tap " + typeDotMethod + ": button " + control.name + (taken ? "" : " (refused)"));
						return taken;
					}
				}
			}

			int index;
			if (arg != null && int.TryParse(arg, out index))
			{
				AutoSpriteControlBase entry = FindControlAt(type, methodName, index);
				if (entry != null)
				{
					bool taken = entry.Tap();
					Console.WriteLine("[Host] tap " + typeDotMethod + " " + arg + ": button " + entry.name + (taken ? "" : " (refused)"));
					return taken;
				}
			}

			Component target = typeof(Component).IsAssignableFrom(type) ? FindSceneObject(type) : null;
			MethodInfo method = FindMethod(type, methodName, arg == null ? 0 : 1, target == null);
			if (method == null)
			{
				Console.WriteLine("[Host] tap: no method " + typeDotMethod + (arg == null ? "()" : "(arg)"));
				return false;
			}
			if (target == null && !method.IsStatic)
			{
				Console.WriteLine("[Host] tap: no " + typeName + " in the scene");
				return false;
			}
			object[] args = new object[0];
			if (arg != null)
			{
				object value;
				if (!TryConvert(arg, method.GetParameters()[0].ParameterType, out value))
				{
					Console.WriteLine("[Host] tap: can't read '" + arg + "' as " + method.GetParameters()[0].ParameterType.Name);
					return false;
				}
				args = new object[] { value };
			}
			Console.WriteLine("[Host] tap " + typeDotMethod + (arg != null ? " " + arg : "") + (target != null ? " on " + target.name : ""));
			object result;
			try
			{
				result = method.Invoke(method.IsStatic ? null : target, args);
			}
			catch (TargetInvocationException e)
			{
				UnityEngine.Debug.LogException(e.InnerException ?? e);
				return true;
			}
			IEnumerator routine = result as IEnumerator;
			MonoBehaviour behaviour = target as MonoBehaviour;
			if (routine != null && behaviour != null)
				behaviour.StartCoroutine(routine);
			return true;
		}

		// `tap Type.Name i`: the button of row i of the scene's scroll list that reports its taps to that method of the type
		// (tap Popup_Weapons.Click_ScrollListItem 1), or the button of entry i of that array field of the scene's object of
		// the type (tap Popup_Runes.RuneInventorys 0); null when neither names one.
		private static AutoSpriteControlBase FindControlAt(Type type, string name, int index)
		{
			Component entry = null;
			foreach (UIScrollList list in Ranked(EngineLoop.FindAllInScene<UIScrollList>()))
			{
				if (list.scriptWithMethodToInvoke != null && type.IsInstanceOfType(list.scriptWithMethodToInvoke) && list.methodToInvoke == name)
				{
					IUIListObject item = list.GetItem(index);
					entry = item != null ? item.transform : null;
					break;
				}
			}
			Component owner = entry == null && typeof(Component).IsAssignableFrom(type) ? FindSceneObject(type) : null;
			FieldInfo field = owner != null ? type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
			IList entries = field != null ? field.GetValue(owner) as IList : null;
			if (entries != null && index >= 0 && index < entries.Count)
				entry = entries[index] as Component;
			if (entry == null)
				return null;
			// A row's own object holds its list item, not its button; an entry may be the button itself.
			bool row = entries == null;
			foreach (AutoSpriteControlBase c in entry.GetComponentsInChildren<AutoSpriteControlBase>(true))
				if (!row || c.gameObject != entry.gameObject)
					return c;
			return null;
		}

		// Runs frames until the scene is loaded, an active object of the type is in the scene, or the member of the scene's
		// object of the type (or the static member) is true / non-zero / non-empty; at most maxFrames.
		public static bool Wait(string what, int maxFrames)
		{
			Func<bool> condition = MakeCondition(what);
			if (condition == null)
			{
				Console.WriteLine("[Host] wait: no scene, type or member " + what);
				return false;
			}
			int start = FramesRun;
			bool met = RunUntil(condition, maxFrames);
			Console.WriteLine("[Host] wait " + what + ": " + (met ? "met" : "not met") + " after " + (FramesRun - start) + " frames");
			return met;
		}

		private static Func<bool> MakeCondition(string what)
		{
			foreach (string name in AllSceneNames())
				if (name == what)
					return () => IsSceneLoaded(what);
			Type type = FindType(what);
			if (type != null && typeof(Component).IsAssignableFrom(type))
				return () => FindActive(type) != null;
			int dot = what.LastIndexOf('.');
			if (dot <= 0)
				return null;
			type = FindType(what.Substring(0, dot));
			if (type == null)
				return null;
			string member = what.Substring(dot + 1);
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
			FieldInfo field = type.GetField(member, flags);
			PropertyInfo property = field == null ? type.GetProperty(member, flags) : null;
			if (field == null && property == null)
				return null;
			bool isStatic = field != null ? field.IsStatic : property.GetGetMethod(true).IsStatic;
			return () =>
			{
				object owner = null;
				if (!isStatic)
				{
					owner = typeof(Component).IsAssignableFrom(type) ? FindSceneObject(type) : null;
					if (owner == null)
						return false;
				}
				return IsTrue(field != null ? field.GetValue(owner) : property.GetValue(owner, null));
			};
		}

		private static bool IsTrue(object value)
		{
			if (value == null)
				return false;
			UnityEngine.Object uo = value as UnityEngine.Object;
			if ((object)uo != null)
				return uo != null;
			if (value is bool)
				return (bool)value;
			if (value is string)
				return ((string)value).Length > 0;
			ICollection collection = value as ICollection;
			if (collection != null)
				return collection.Count > 0;
			if (value is IConvertible)
			{
				try
				{
					return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
				}
				catch (Exception)
				{
				}
			}
			// The game's secure values (SInt, SBool, ...) answer get().
			MethodInfo get = value.GetType().GetMethod("get", Type.EmptyTypes);
			if (get != null)
				return IsTrue(get.Invoke(value, null));
			return true;
		}

		// A game type (Assembly-CSharp) or an engine type by its name.
		public static Type FindType(string name)
		{
			Type t = typeof(GameManager).Assembly.GetType(name);
			if (t == null)
				t = typeof(GameObject).Assembly.GetType("UnityEngine." + name);
			return t;
		}

		// The scene's object of the type: an active one first, a blank placeholder last.
		public static Component FindSceneObject(Type type)
		{
			foreach (Component c in Ranked(FindAll(type)))
				return c;
			return null;
		}

		private static Component FindActive(Type type)
		{
			foreach (Component c in Ranked(FindAll(type)))
				return c.gameObject.activeInHierarchy && !IsPlaceholder(c) ? c : null;
			return null;
		}

		private static Component[] FindAll(Type type)
		{
			MethodInfo find = typeof(EngineLoop).GetMethod("FindAllInScene").MakeGenericMethod(type);
			return (Component[])find.Invoke(null, null);
		}

		private static List<T> Ranked<T>(T[] found) where T : Component
		{
			List<T> list = new List<T>(found);
			list.Sort((a, b) => Rank(a).CompareTo(Rank(b)));
			return list;
		}

		private static int Rank(Component c)
		{
			int r = 0;
			if (!c.gameObject.activeInHierarchy)
				r += 1;
			if (IsPlaceholder(c))
				r += 2;
			return r;
		}

		private static bool IsPlaceholder(Component c)
		{
			return c.gameObject.name.EndsWith("(placeholder)", StringComparison.Ordinal);
		}

		private static MethodInfo FindMethod(Type type, string name, int argCount, bool staticOnly)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(flags))
				{
					if (m.Name != name || m.GetParameters().Length != argCount || m.IsGenericMethodDefinition)
						continue;
					if (staticOnly && !m.IsStatic)
						continue;
					return m;
				}
			}
			// Not static, but named: report the missing object rather than the missing method.
			if (staticOnly)
				return FindMethod(type, name, argCount, false);
			return null;
		}

		private static bool TryConvert(string text, Type type, out object value)
		{
			value = null;
			try
			{
				if (type == typeof(string))
					value = text;
				else if (type.IsEnum)
					value = Enum.Parse(type, text, true);
				else if (type == typeof(bool))
					value = text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
				else if (typeof(IConvertible).IsAssignableFrom(type))
					value = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
				else if (typeof(Component).IsAssignableFrom(type))
				{
					Type named = FindType(text);
					value = named != null ? FindSceneObject(named) : null;
				}
				else if (type == typeof(GameObject))
				{
					Type named = FindType(text);
					Component c = named != null ? FindSceneObject(named) : null;
					value = c != null ? c.gameObject : GameObject.Find(text);
				}
				else
					return false;
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		private static float ParseFloat(string text)
		{
			return float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
		}
	}
}
