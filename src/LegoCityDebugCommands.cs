/*
 * Registers developer console commands that add studs or vehicle parts, unlock every minifig or
 * vehicle, and set two GameController display flags. Awake does one of two things: when the build
 * has the debugger console turned off, it disables the GUIConsole on this object; otherwise it
 * registers every command with CommandLine. Each handler receives the split command line, with its
 * arguments from argv[1] onward, and returns an empty string.
 */
using UnityEngine;


using Lorrorio.Unity.BuildTools.Runtime;
using Lorrorio.Unity.Debugger;


public class LegoCityDebugCommands: MonoBehaviour
{
	#region mono

	private void Awake()
	{
		// Requires a GUIConsole component on the same GameObject.
		if (!BuildInfo.DebuggerConsoleIsEnabled)
			GetComponent<GUIConsole>().enabled = false;
		else
		{
			CommandLine.RegisterCommand("studs.add", StudsAddCommand, "This is for adding a amount of studs ! ex: studs.add 100");
			CommandLine.RegisterCommand("vehicles.parts.add", VehiclePartsAddCommand, "This is for adding a amount of vehicles part! ex: vehicles.parts.add amout type");
			CommandLine.RegisterCommand("unlock.minifigs", UnlockAllMinifigCommand, "This is for unlock all the minifig in the game ! ex: unlock.minifigs true");
			CommandLine.RegisterCommand("unlock.vehicles", UnlockAllVehiclesCommand, "This is for unlock all the vehicles in the game ! ex: unlock.vehicles true");

			CommandLine.RegisterCommand("ui.cinematics.enabled", UICinematicsEnabled, "This is for hiding UI during cinematics (making mobile videos) ! ex: ui.cinematics.enabled true");
			CommandLine.RegisterCommand("native.resolution.enabled", NativeResolutionEnabled, "This is for using native resolution ! ex: native.resolution.enabled true");
		}
	}

	#endregion

	#region private methods
	
	// commands line
	private string StudsAddCommand(string[] argv)
	{
		var nbOfStuds = 0;
		
		// A missing or empty amount leaves the count at zero. int.Parse throws on text that is not
		// a whole number.
		if (argv.Length > 1 && !string.IsNullOrEmpty(argv[1]))
			nbOfStuds = int.Parse(argv[1]);
		
		SingletonBehaviour<User>.instance.AddStuds(nbOfStuds);

		return string.Empty;
	}

	private string VehiclePartsAddCommand(string[] argv)
	{
		var nbParts = 0;

		VehicleType type = VehicleType.Generic;

		if (argv.Length > 1 && !string.IsNullOrEmpty(argv[1]))
			nbParts = int.Parse(argv[1]);
		
		// A missing type argument keeps VehicleType.Generic, so "vehicles.parts.add 5" collects
		// five generic parts.
		if (argv.Length > 2 && !string.IsNullOrEmpty(argv[2]))
			type = EnumExtensions.GetEnumFromString<VehicleType>(argv[2]);
		
		SingletonBehaviour<VehiclePartController>.instance.CollectVehiclePart(type, nbParts, false);
		
		return string.Empty;
	}

	private string UnlockAllMinifigCommand(string[] argv)
	{
		// The arguments are ignored, so "unlock.minifigs false" still unlocks everything.
		SingletonBehaviour<MinifigFactory>.instance.UnlockedAllMinifigs();
		
		return string.Empty;
	}

	private string UnlockAllVehiclesCommand(string[] argv)
	{
		SingletonBehaviour<VehiclePartController>.instance.UnlockedAllVehicles();
		
		return string.Empty;
	}

	private string UICinematicsEnabled(string[] argv)
	{
		// Only the exact lowercase text "true" enables the flag. Any other or missing argument
		// sets it false, so "True" also turns it off.
		GameController.CinematicUIEnabled = argv.Length > 1 && argv[1] == "true" ? true : false;
		
		return string.Empty;
	}

	private string NativeResolutionEnabled(string[] argv)
	{
		GameController.NativeResolutionEnabled = argv.Length > 1 && argv[1] == "true" ? true : false;
		
		return string.Empty;
		
	}

	#endregion
}
