// Stand-in for UnityEngine's PlayerPrefs (the engine can't be had here): a store saved to a file in persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Keeps only int and float values, with no string values. They sit in a dictionary, and Save
	/// writes them as tab-separated lines to a file. Unity keeps them in the platform's own
	/// preference store instead.
	/// </summary>
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, object> store;

		static Dictionary<string, object> Store
		{
			get
			{
				if (store == null) Load();
				return store;
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Store.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		/// <summary>
		/// Unlike Unity, there is no GetFloat overload that takes a default value.
		/// </summary>
		public static float GetFloat(string key) { return Store.TryGetValue(key, out object v) && v is float f ? f : 0f; }
		public static void SetInt(string key, int value) { Store[key] = value; }
		public static void SetFloat(string key, float value) { Store[key] = value; }
		public static bool HasKey(string key) { return Store.ContainsKey(key); }

		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var p in Store)
			{
				string kind = p.Value is int ? "i" : "f";
				string value = p.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(p.Value, CultureInfo.InvariantCulture);
				sb.Append(kind).Append('\t').Append(Escape(p.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			File.WriteAllText(Path.Combine(Application.persistentDataPath, FileName), sb.ToString());
		}

		// forgets unsaved values; the file is read again on the next access
		internal static void Reload() { store = null; }

		static void Load()
		{
			store = new Dictionary<string, object>();
			string path = Path.Combine(Application.persistentDataPath, FileName);
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] f = line.Split('\t');
				if (f.Length != 3) continue;
				string key = Unescape(f[1]), value = Unescape(f[2]);
				if (f[0] == "i" && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) store[key] = i;
				else if (f[0] == "f" && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float x)) store[key] = x;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c);
			}
			return sb.ToString();
		}
	}
}
