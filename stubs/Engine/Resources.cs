// A plain stand-in for the engine's Resources (UnityEngine 4.x API): not the real engine. It reads the folder
// EngineHost.ResourcesPath: text assets from files, prefabs from the placeholder lists (PrefabLoader), and gives
// blank placeholders for art and sound.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly string[] textExtensions = { ".txt", ".csv", ".json", ".bytes" };
		private static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

		/// <summary>A text asset if a file is behind the path, else a prefab, else null.</summary>
		public static Object Load(string path)
		{
			Object o = LoadText(path);
			return !ReferenceEquals(o, null) ? o : PrefabLoader.Load(path);
		}

		/// <summary>
		/// TextAsset: the file &lt;Resources&gt;/&lt;path&gt;.(txt|csv|json|bytes); GameObject: the placeholder prefab;
		/// Sprite, Texture2D, AudioClip: a blank placeholder named after the path (no art here); else as Load(path).
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == typeof(TextAsset))
				return LoadText(path);
			if (systemTypeInstance == typeof(GameObject))
				return PrefabLoader.Load(path);
			if (systemTypeInstance == typeof(Sprite) || systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(AudioClip))
			{
				string key = systemTypeInstance.Name + ":" + path;
				Object o;
				if (!placeholders.TryGetValue(key, out o))
				{
					o = (Object)Activator.CreateInstance(systemTypeInstance, true);
					o.name = Path.GetFileName(path);
					placeholders[key] = o;
				}
				return o;
			}
			Object found = Load(path);
			return systemTypeInstance.IsInstanceOfType(found) ? found : null;
		}

		private static TextAsset LoadText(string path)
		{
			foreach (string ext in textExtensions)
			{
				string file = Path.Combine(EngineHost.ResourcesPath, path + ext);
				if (File.Exists(file))
					return new TextAsset { name = Path.GetFileName(path), content = File.ReadAllText(file) };
			}
			return null;
		}

		internal static void ClearCache()
		{
			placeholders.Clear();
			PrefabLoader.ClearCache();
		}
	}
}
