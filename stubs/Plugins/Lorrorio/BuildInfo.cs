// Stand-in for the maker's build-tools settings class: each setting is the environment variable of the same name.
using System;

namespace Lorrorio.Unity.BuildTools.Runtime
{
	public static class BuildInfo
	{
		public static string AppGameSceneLoadId { get { return Setting("AppGameSceneLoadId", string.Empty); } }

		public static bool AppHasBundles { get { return Setting("AppHasBundles", "false") == "true"; } }

		public static bool AppAndroidUseAPKExpansionFiles { get { return Setting("AppAndroidUseAPKExpansionFiles", "false") == "true"; } }

		public static bool DebuggerConsoleIsEnabled { get { return Setting("DebuggerConsoleIsEnabled", "false") == "true"; } }

		public static string clientAppVersionBuildId { get { return Setting("clientAppVersionBuildId", "1"); } }

		public static string clientAppStoreId { get { return Setting("clientAppStoreId", "GooglePlay"); } }

		private static string Setting(string name, string defaultValue)
		{
			return Environment.GetEnvironmentVariable(name) ?? defaultValue;
		}
	}
}
