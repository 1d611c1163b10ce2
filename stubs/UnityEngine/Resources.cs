// Stands in for Unity's engine: Resources (files under Host.ResourcesFolder), TextAsset and
// ScriptableObject.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string content;
		public TextAsset(string text) { content = text; }
		public string text => content;
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = "";
			Engine.Call(so, "Awake");
			Engine.Call(so, "OnEnable");
			return so;
		}
	}

	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
		static readonly string[] TextExtensions = { ".txt", ".json", ".xml", ".csv", ".bytes" };

		internal static void Reset() { cache.Clear(); }

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type type)
		{
			string dir = Path.Combine(Host.ResourcesFolder, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			string stem = Path.GetFileName(path);
			foreach (string file in Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == stem).OrderBy(f => f))
				if (Asset(file, type) is Object o) return o;
			return null;
		}

		public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
		public static Object[] LoadAll(string path, Type type)
		{
			string dir = Path.Combine(Host.ResourcesFolder, path);
			var found = new List<Object>();
			if (Directory.Exists(dir))
				foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f))
					if (Asset(file, type) is Object o) found.Add(o);
			return found.ToArray();
		}

		public static Object GetBuiltinResource(Type type, string path) => type == typeof(Font) ? new Font(Path.GetFileNameWithoutExtension(path)) : null;

		/// <summary>A file as an asset of the asked type: .wav → AudioClip, text → TextAsset, .json → a ScriptableObject.</summary>
		static Object Asset(string file, Type type)
		{
			if (cache.TryGetValue((file, type), out Object hit)) return hit;
			string ext = Path.GetExtension(file).ToLowerInvariant();
			Object o = null;
			if (ext == ".wav" && type.IsAssignableFrom(typeof(AudioClip))) o = AudioClip.FromWav(file);
			else if (ext == ".json" && typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
			{
				ScriptableObject so = ScriptableObject.CreateInstance(type);
				JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
				o = so;
			}
			else if (TextExtensions.Contains(ext) && type.IsAssignableFrom(typeof(TextAsset))) o = new TextAsset(File.ReadAllText(file));
			if (o == null) return null;
			o.name = Path.GetFileNameWithoutExtension(file);
			return cache[(file, type)] = o;
		}
	}
}
