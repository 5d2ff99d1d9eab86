// Stand-in for the engine's Debug: each message is one line on Console.Out, "[Log] ...", "[Warning] ...", "[Error] ...".
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static readonly object gate = new object();
		static void Write(string kind, object message)
		{
			lock (gate)
				Console.Out.WriteLine("[" + kind + "] " + (message == null ? "Null" : message.ToString()));
		}
		public static void Log(object message) { Write("Log", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogWarningFormat(string format, params object[] args) { Write("Warning", string.Format(format, args)); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogErrorFormat(string format, params object[] args) { Write("Error", string.Format(format, args)); }
		/// <summary>The exception's type and message, and where it was thrown.</summary>
		public static void LogException(Exception e)
		{
			string where = e.StackTrace == null ? "" : " (" + e.StackTrace.Split('\n')[0].Trim() + ")";
			Write("Error", e.GetType().Name + ": " + e.Message + where);
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}
}
