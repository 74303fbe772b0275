// Stand-in for the maker's debugger toolkit command line: named commands, each run with the words of the line typed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lorrorio.Unity.Debugger
{
	/// <summary>A command's handler: argv[0] is the command, then its arguments; it answers with the console's output.</summary>
	public delegate string CommandHandler(string[] argv);

	public static class CommandLine
	{
		/// <summary>argv has at least this many slots; those past the typed words hold empty strings.</summary>
		private const int MIN_ARGV = 8;

		private static readonly Dictionary<string, KeyValuePair<CommandHandler, string>> s_commands =
			new Dictionary<string, KeyValuePair<CommandHandler, string>>();

		static CommandLine() { Host.cleared += s_commands.Clear; }

		/// <summary>A second registration under the same name replaces the first.</summary>
		public static void RegisterCommand(string name, CommandHandler handler, string help)
		{
			s_commands[name] = new KeyValuePair<CommandHandler, string>(handler, help);
		}

		/// <summary>
		/// Runs a typed line: the command's output, or a message when no command has that name or the
		/// command fails (with the command's help).
		/// </summary>
		public static string Execute(string line)
		{
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return string.Empty;
			KeyValuePair<CommandHandler, string> command;
			if (!s_commands.TryGetValue(words[0], out command)) return "Unknown command: " + words[0];

			string[] argv = new string[Math.Max(words.Length, MIN_ARGV)];
			for (int i = 0; i < argv.Length; i++) argv[i] = i < words.Length ? words[i] : string.Empty;
			try
			{
				return command.Key(argv);
			}
			catch (Exception e)
			{
				return words[0] + " failed: " + e.Message + "\n" + command.Value;
			}
		}
	}
}
