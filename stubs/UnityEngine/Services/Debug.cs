// Stand-in for Unity's Debug: log lines go to the console (warnings and errors to standard error).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Write(Console.Out, "", message, null); }
		public static void Log(object message, Object context) { Write(Console.Out, "", message, context); }
		public static void LogWarning(object message) { Write(Console.Error, "Warning: ", message, null); }
		public static void LogWarning(object message, Object context) { Write(Console.Error, "Warning: ", message, context); }
		public static void LogError(object message) { Write(Console.Error, "Error: ", message, null); }
		public static void LogError(object message, Object context) { Write(Console.Error, "Error: ", message, context); }

		public static void LogException(Exception exception) { Write(Console.Error, "Exception: ", exception, null); }

		static void Write(System.IO.TextWriter writer, string prefix, object message, Object context)
		{
			string text = prefix + (message == null ? "Null" : message.ToString());
			// Unity uses the context only to highlight the object; here its name is appended to
			// the text.
			if (!ReferenceEquals(context, null))
				text += " (" + context.name + ")";
			writer.WriteLine(text);
		}
	}
}
