// The start: builds the game's first scene as Unity's player would load it, then runs frames and reads the user's
// taps and typing from standard input, one a line.
using System;
using System.Globalization;
using Lorrorio.Unity.Debugger;
using UnityEngine;

public static class Program
{
	private const string FIRST_SCENE = "Preloader";
	private const float MAX_FINISH_SECONDS = 60f;

	public static void Main()
	{
		Host.levelLoaded += (level, additive) => Console.WriteLine((additive ? "Scene added: " : "Scene loaded: ") + level);
		Host.Restart();
		Host.RegisterScene(FIRST_SCENE, BuildFirstScene);
		Application.LoadLevel(FIRST_SCENE);
		Host.Frame();

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 2);
			string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
			if (words[0] == "quit") break;
			switch (words[0])
			{
			case "":
				break;
			case "click":
				Click(argument);
				break;
			case "console":
				GUIConsole console = UnityEngine.Object.FindObjectOfType<GUIConsole>();
				if (console == null || !console.enabled) Console.WriteLine("The debug console is off");
				else console.Submit(argument);
				break;
			case "wait":
				Host.RunSeconds(float.Parse(argument, CultureInfo.InvariantCulture));
				break;
			default:
				Console.WriteLine("Unknown command: " + line);
				break;
			}
			Host.Frame();
		}

		float end = Time.time + MAX_FINISH_SECONDS;
		while (!Host.idle && Time.time < end) Host.Frame();
		Host.Quit();
	}

	/// <summary>
	/// The first scene: the Play button, the boot object and the persistent singletons, the online
	/// account's LegoID object among them, and the debug console with the game's commands.
	/// </summary>
	private static void BuildFirstScene()
	{
		GameObject play = new GameObject("Play");
		play.AddComponent<SendMessageOnClick>().message = "Preload";

		GameObject spinningStud = new GameObject("SpinningStud");
		spinningStud.SetActive(false);
		GameObject boot = new GameObject("Boot");
		boot.AddComponent<CityHubLoader>().spinningStud = spinningStud;

		new GameObject("SceneManager").AddComponent<SceneManager>();
		new GameObject("VehiclePartController").AddComponent<VehiclePartController>();
		new GameObject("User").AddComponent<User>();
		new GameObject("Zirconia").AddComponent<InitZirconia>();

		GameObject legoID = new GameObject("LegoID");
		legoID.AddComponent<LEGOIDCallbackHandler>();
		legoID.AddComponent<LegoIDManager>();
		legoID.AddComponent<LegoIDServices>();

		GameObject console = new GameObject("DebugConsole");
		console.AddComponent<GUIConsole>();
		console.AddComponent<LegoCityDebugCommands>();
	}

	/// <summary>
	/// A tap on an NGUI button: OnClick to the active object of that name.
	/// </summary>
	private static void Click(string name)
	{
		GameObject target = GameObject.Find(name);
		if (target == null) Console.WriteLine("Nothing to click named " + name);
		else target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
}
