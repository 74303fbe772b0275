// Stand-in for UnityEngine.Resources: reads src/Resources/<path>.<ext>, placeholders included.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Load matches a file by name whatever its extension, preferring one whose kind suits the
	/// requested type. It caches one asset per file, and per requested type for blank assets.
	/// Unlike Unity, UnloadUnusedAssets frees nothing and reports itself done at once.
	/// </summary>
	public static class Resources
	{
		private static readonly string[] s_textExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv" };
		private static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		/// <summary>
		/// Null when no file has that path. A prefab is a GameObject carrying the components its file lists, one class
		/// name a line, and loading it as a component type gives that component; a text file is a TextAsset; any other
		/// file is a blank asset of the requested type named after the file.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = FindFile(path, systemTypeInstance);
			if (file == null) return null;
			string key = file + "|" + (IsPrefab(file) || IsText(file) ? "" : systemTypeInstance.FullName);
			if (!s_assets.TryGetValue(key, out Object asset) || asset == null)
				s_assets[key] = asset = Create(file, systemTypeInstance);
			if (asset is GameObject prefab && typeof(Component).IsAssignableFrom(systemTypeInstance))
				return prefab.GetComponent(systemTypeInstance);
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }

		private static bool IsPrefab(string file) { return Path.GetExtension(file) == ".prefab"; }

		private static bool IsText(string file) { return Array.IndexOf(s_textExtensions, Path.GetExtension(file)) >= 0; }

		private static string FindFile(string path, Type type)
		{
			string full = Path.Combine(Host.resourcesPath, path);
			string folder = Path.GetDirectoryName(full);
			if (!Directory.Exists(folder)) return null;
			string found = null;
			foreach (string file in Directory.GetFiles(folder, Path.GetFileName(full) + ".*"))
			{
				if (Path.GetFileNameWithoutExtension(file) != Path.GetFileName(full)) continue;
				bool wanted = IsPrefab(file) ? typeof(GameObject) == type || typeof(Component).IsAssignableFrom(type)
					: IsText(file) ? type == typeof(TextAsset) : !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject);
				if (wanted) return file;
				if (found == null) found = file;
			}
			return found;
		}

		private static Object Create(string file, Type type)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			if (IsText(file))
			{
				byte[] bytes = File.ReadAllBytes(file);
				return new TextAsset { name = name, bytes = bytes, text = Encoding.UTF8.GetString(bytes) };
			}
			if (!IsPrefab(file))
			{
				Object blank = type.IsAbstract || type == typeof(Object) ? new Object() : (Object)Activator.CreateInstance(type, true);
				blank.name = name;
				return blank;
			}
			Engine.creatingAsset = true;
			try
			{
				GameObject prefab = new GameObject(name);
				foreach (string line in File.ReadAllLines(file))
					if (line.Trim().Length > 0) prefab.AddComponent(ComponentType(line.Trim()));
				return prefab;
			}
			finally
			{
				Engine.creatingAsset = false;
			}
		}

		private static Type ComponentType(string name)
		{
			foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in assembly.GetTypes())
					if ((t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t)) return t;
			throw new InvalidOperationException("No component class named " + name);
		}

		internal static void Clear() { s_assets.Clear(); }
	}
}
