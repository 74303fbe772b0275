// Stand-in for UnityEngine.Debug: every line goes to standard output and to the registered log handler.
using System;

namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public static class Debug
	{
		public static void Log(object message) { Write(message + "", LogType.Log); }

		public static void LogWarning(object message) { Write("Warning: " + message, LogType.Warning); }

		public static void LogError(object message) { Write("Error: " + message, LogType.Error); }

		public static void LogException(Exception exception)
		{
			Host.exceptions.Add(exception);
			Write("Exception: " + exception, LogType.Exception);
		}

		private static void Write(string line, LogType type)
		{
			Console.WriteLine(line);
			// Handlers get the prefixed line and an empty stack trace, unlike Unity's.
			Application.logCallback?.Invoke(line, string.Empty, type);
		}
	}
}
