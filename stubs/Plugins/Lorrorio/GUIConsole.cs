// Stand-in for the maker's debugger toolkit console: the input line the user types commands into (nothing is drawn).
using UnityEngine;

namespace Lorrorio.Unity.Debugger
{
	public class GUIConsole : MonoBehaviour
	{
		/// <summary>The console stays for the whole run, through every scene load.</summary>
		private void Awake() { DontDestroyOnLoad(gameObject); }

		/// <summary>
		/// The user typed a line and pressed return: CommandLine runs it and its output is logged. A
		/// console switched off shows no input line, so nothing is run.
		/// </summary>
		public void Submit(string line)
		{
			if (!enabled || !gameObject.activeInHierarchy) return;
			string output = CommandLine.Execute(line);
			if (!string.IsNullOrEmpty(output)) Debug.Log(output);
		}
	}
}
