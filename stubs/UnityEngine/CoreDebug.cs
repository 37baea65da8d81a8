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
			// The whole stack, frames joined on the one line (" <- " from the innermost outwards).
			string where = "";
			if (exception.StackTrace != null)
			{
				foreach (string line in exception.StackTrace.Split('\n'))
				{
					string l = line.Trim();
					// The engine's reflective call of the message is not the game's stack.
					if (l.StartsWith("at System.Reflection.", StringComparison.Ordinal) || l.StartsWith("at InvokeStub_", StringComparison.Ordinal))
						continue;
					if (l.Length > 0)
						where += (where.Length == 0 ? " " : " <- ") + l;
				}
			}
			Write("Exception: ", exception.GetType().Name + ": " + exception.Message + where);
		}
	}
}
