// Stand-in for the game engine's Debug (UnityEngine), part of the engine stand-in for running the game's scripts without the engine.
using System;

namespace UnityEngine
{
	// Prints only when EngineHost.LogEnabled: messages to stdout, warnings and errors to stderr.
	public static class Debug
	{
		public static void Log(object message) { Write(Console.Out, "", message); }
		public static void LogWarning(object message) { Write(Console.Error, "Warning: ", message); }
		public static void LogError(object message) { Write(Console.Error, "Error: ", message); }
		public static void Break() { }

		static void Write(System.IO.TextWriter w, string prefix, object message)
		{
			if (EngineHost.LogEnabled) w.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
		}
	}
}
