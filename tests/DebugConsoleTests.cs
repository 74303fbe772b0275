/*
 * Each test builds the first scene with the save, the vehicle controller and a console carrying
 * the debug commands. It then submits typed command lines and checks the save, vehicle categories
 * and global flags they change. The console setting goes through an environment variable before
 * the scene loads, so Start's argument decides whether the console is on and whether its commands
 * answer. Commands run either through the console's Submit or through CommandLine.Execute, which
 * also returns the answer text.
 */
using System;
using System.Linq;
using Lorrorio.Unity.Debugger;
using UnityEngine;
using Xunit;

public class DebugConsoleTests : GameTest
{
	/// <summary>The first scene's console object with the game's commands, beside the save and the vehicles.</summary>
	private GUIConsole Start(bool enabled)
	{
		// Set before LoadScene so the scene's components see it; GameTest clears every variable
		// set this way on dispose.
		Setting("DebuggerConsoleIsEnabled", enabled ? "true" : "false");
		LoadScene("Preloader", () =>
		{
			new GameObject("VehiclePartController").AddComponent<VehiclePartController>();
			new GameObject("User").AddComponent<User>();
			GameObject console = new GameObject("DebugConsole");
			console.AddComponent<GUIConsole>();
			console.AddComponent<LegoCityDebugCommands>();
		});
		// Looked up after the load, because the objects exist only once LoadScene has run the
		// build action.
		return GameObject.Find("DebugConsole").GetComponent<GUIConsole>();
	}

	private static VehicleCategory Category(VehicleType type)
	{
		// Indexes the category list by the enum's integer value, so the list is expected in enum
		// order.
		return VehiclePartController.instance.GetVehicleCategories()[(int)type];
	}

	private static bool AllVehiclesUnlocked()
	{
		return VehiclePartController.instance.GetVehicleCategories()
			.All(c => c.vehicles.Concat(c.promotions).All(v => v.unlocked && v.customs.All(x => x.unlocked)));
	}

	[Fact]
	public void TypedCommandsChangeTheSaveTheVehiclesAndTheFlags()
	{
		GUIConsole console = Start(true);
		// Read first so the check below is relative: if Police held 4 parts, adding 3 must leave
		// 7.
		int police = Category(VehicleType.Police).count;

		console.Submit("studs.add 100");
		console.Submit("vehicles.parts.add 3 Police");
		console.Submit("unlock.minifigs");
		console.Submit("unlock.vehicles");
		console.Submit("ui.cinematics.enabled true");
		console.Submit("native.resolution.enabled true");

		Assert.Equal(100, User.instance.GetStuds());
		Assert.Equal(police + 3, Category(VehicleType.Police).count);
		Assert.True(User.instance.GetMinifigUnlocked("Pilot"));
		Assert.True(User.instance.GetMinifigUnlocked("SubmarinerFemale"));
		Assert.True(AllVehiclesUnlocked());
		Assert.True(GameController.CinematicUIEnabled);
		Assert.True(GameController.NativeResolutionEnabled);
		// Loading another scene shows the unlock is kept on the persistent user object.
		LoadScene("City", () => { });
		Assert.True(User.instance.GetMinifigUnlocked("Pilot"));

		// Only the exact text "true" sets a flag.
		console.Submit("ui.cinematics.enabled True");
		console.Submit("native.resolution.enabled x");
		// Both flags were true, so these show that each text other than exactly "true" sets the
		// flag to false.
		Assert.False(GameController.CinematicUIEnabled);
		Assert.False(GameController.NativeResolutionEnabled);
	}

	[Fact]
	public void ADisabledConsoleIsOffAndRunsNothing()
	{
		GUIConsole console = Start(false);
		Assert.False(console.enabled);

		console.Submit("studs.add 100");
		Assert.Equal(0, User.instance.GetStuds());
		// With the console off its commands are not known at all, so calling the command line
		// directly answers with an error and still adds no studs.
		Assert.StartsWith("Unknown command", CommandLine.Execute("studs.add 100"));
		Assert.Equal(0, User.instance.GetStuds());
	}

	[Fact]
	public void ArgumentsLeftOutTakeTheHandlersDefaults()
	{
		GUIConsole console = Start(true);
		int generic = Category(VehicleType.Generic).count;
		GameController.CinematicUIEnabled = true;

		// The checks below show the defaults: no amount adds nothing, no category means Generic,
		// and no value sets the flag to false.
		console.Submit("studs.add");
		console.Submit("vehicles.parts.add 2");
		console.Submit("ui.cinematics.enabled");

		Assert.Equal(0, User.instance.GetStuds());
		Assert.Equal(generic + 2, Category(VehicleType.Generic).count);
		Assert.False(GameController.CinematicUIEnabled);
	}

	[Fact]
	public void AFailingCommandAnswersWithItsHelpAndChangesNothing()
	{
		Start(true);
		string answer = CommandLine.Execute("studs.add many");
		Assert.Contains("ex: studs.add 100", answer);
		// The unknown type name is reported in the answer, and the comparison ignores case.
		Assert.Contains("no VehicleType named Lorry", CommandLine.Execute("vehicles.parts.add 2 Lorry"), StringComparison.OrdinalIgnoreCase);
		Assert.Equal(0, User.instance.GetStuds());
	}

	[Fact]
	public void EnumNamesAreReadByMemberNameOrDescription()
	{
		// Both the member name and the description are accepted, but the lowercase form throws, so
		// matching is case-sensitive.
		Assert.Equal(VehicleType.SPACE, EnumExtensions.GetEnumFromString<VehicleType>("SPACE"));
		Assert.Equal(VehicleType.SPACE, EnumExtensions.GetEnumFromString<VehicleType>("Space"));
		Assert.Equal(PromoType.Hide, EnumExtensions.GetEnumFromString<PromoType>("Hide"));
		Assert.Throws<ArgumentException>(() => EnumExtensions.GetEnumFromString<VehicleType>("space"));
	}
}
