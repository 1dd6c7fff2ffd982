// Stand-in for Unity's engine (UnityEngine): PlayerPrefs (kept in a file under
// Application.persistentDataPath), Resources (assets registered by the start, else blanks),
// Screen, Cursor and Gizmos.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>Preferences kept in "PlayerPrefs.txt" under Application.persistentDataPath, one key a line
	/// (type, key, value separated by tabs). Read when first needed and again whenever that folder changes;
	/// written on every Set and on Save.</summary>
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
		static string s_LoadedFrom;

		static PlayerPrefs() { Engine.ResetHooks += () => s_LoadedFrom = null; }

		public static int GetInt(string key)
		{
			object v = Lookup(key);
			return v is int i ? i : 0;
		}

		public static string GetString(string key)
		{
			object v = Lookup(key);
			return v is string s ? s : "";
		}

		public static bool HasKey(string key) { return Lookup(key) != null; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static void Save()
		{
			Load();
			Write();
		}

		static object Lookup(string key)
		{
			Load();
			object v;
			return key != null && s_Values.TryGetValue(key, out v) ? v : null;
		}

		/// <summary>
		/// Every Set rewrites the whole file. Unity keeps changes in memory until Save is called or
		/// the application quits.
		/// </summary>
		static void Set(string key, object value)
		{
			if (key == null) throw new ArgumentNullException("key");
			Load();
			s_Values[key] = value;
			Write();
		}

		static string FilePath(string dir) { return Path.Combine(dir, FileName); }

		static void Load()
		{
			string dir = Application.persistentDataPath;
			if (dir == s_LoadedFrom) return;
			s_LoadedFrom = dir;
			s_Values.Clear();
			string path = FilePath(dir);
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]);
				string text = Unescape(parts[2]);
				switch (parts[0])
				{
					case "i":
						int i;
						if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) s_Values[key] = i;
						break;
					case "s":
						s_Values[key] = text;
						break;
				}
			}
		}

		static void Write()
		{
			var sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in s_Values)
			{
				string type = kv.Value is int ? "i" : "s";
				string text = kv.Value is int i ? i.ToString(CultureInfo.InvariantCulture) : (string)kv.Value;
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			Directory.CreateDirectory(s_LoadedFrom);
			File.WriteAllText(FilePath(s_LoadedFrom), sb.ToString(), new UTF8Encoding(false));
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			var sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c != '\\' || i + 1 >= s.Length) { sb.Append(c); continue; }
				char n = s[++i];
				sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
			}
			return sb.ToString();
		}
	}

	/// <summary>The game's Resources folder: what the start registered by path, else a blank of the type
	/// asked for (made once per path and type, and kept).</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>();
		static readonly Dictionary<string, List<Object>> s_Blanks = new Dictionary<string, List<Object>>();

		/// <summary>For the start: the asset that Load gives for this path.</summary>
		public static void Register(string path, Object asset) { s_Registered[path] = asset; }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			Object asset;
			if (s_Registered.TryGetValue(path, out asset))
			{
				if (type.IsInstanceOfType(asset)) return asset;
				if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
				return null;
			}

			// Unity gives null for a path with no asset. Here an unregistered path gives a blank
			// of the asked type instead, so a null check on the result does not catch a missing
			// asset.
			List<Object> blanks;
			if (!s_Blanks.TryGetValue(path, out blanks)) s_Blanks[path] = blanks = new List<Object>();
			foreach (Object b in blanks) if (type.IsInstanceOfType(b)) return b;
			Object blank = MakeBlank(path, type);
			if (!ReferenceEquals(blank, null)) blanks.Add(blank);
			return blank;
		}

		static Object MakeBlank(string path, Type type)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type.IsAssignableFrom(typeof(GameObject))) return GameObject.CreateAsset(name);
			if (typeof(Component).IsAssignableFrom(type))
				return type.IsAbstract ? null : GameObject.CreateAsset(name).AddComponent(type);
			if (type == typeof(Material)) return new Material(Shader.Find("Sprites/Default")) { name = name };
			if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract) return null;
			var asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}
	}

	/// <summary>A 16:9 screen that never changes.</summary>
	public static class Screen
	{
		/// <summary>
		/// This is always 1920, whatever the window. Unity reports the current width in pixels.
		/// </summary>
		public static int width { get { return 1920; } }
		/// <summary>
		/// This is always false and cannot be set. In Unity it reflects the actual display mode and
		/// can be assigned.
		/// </summary>
		public static bool fullScreen { get; }
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
	}

	/// <summary>Gizmos draw only in Unity's editor: nothing here.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
