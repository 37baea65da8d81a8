// Stand-in for Unity's UnityEngine.Debug: the log goes to standard output, one line per call.
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		private static readonly object gate = new object();

		private static void Write(string prefix, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			if (text == null)
				text = "Null";
			text = text.Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", "\\n");
			lock (gate)
				Console.WriteLine(prefix + text);
		}

		public static void Log(object message)
		{
			Write("", message);
		}

		public static void LogWarning(object message)
		{
			Write("Warning: ", message);
		}

		public static void LogError(object message)
		{
			Write("Error: ", message);
		}

		public static void LogException(Exception exception)
		{
			if (exception == null)
			{
				Write("Exception: ", null);
				return;
			}
			string where = "";
			if (exception.StackTrace != null)
			{
				foreach (string line in exception.StackTrace.Split('\n'))
				{
					string l = line.Trim();
					if (l.Length > 0)
					{
						where = " " + l;
						break;
					}
				}
			}
			Write("Exception: ", exception.GetType().Name + ": " + exception.Message + where);
		}
	}
}
