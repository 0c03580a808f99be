// Stand-in for the game engine (UnityEngine): PlayerPrefs, saved values kept in a text file (one "key<TAB>value" a line) at FilePath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> _values = new Dictionary<string, string>();
		static string _filePath;

		static PlayerPrefs() { FilePath = "PlayerPrefs.txt"; }

		// Setting the path loads the values kept there.
		public static string FilePath
		{
			get => _filePath;
			set
			{
				_filePath = value;
				_values.Clear();
				if (File.Exists(value))
					foreach (string[] kv in File.ReadAllLines(value).Select(l => l.Split('\t')).Where(kv => kv.Length == 2)) _values[kv[0]] = kv[1];
			}
		}

		public static int GetInt(string key, int defaultValue = 0) => _values.TryGetValue(key, out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => _values.TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
		public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
		public static void Save() => File.WriteAllLines(_filePath, _values.Select(kv => kv.Key + "\t" + kv.Value));

		/// <summary>
		/// Each set writes the whole file at once in this stub; Unity writes only on Save or on
		/// quit.
		/// </summary>
		static void Set(string key, string value)
		{
			_values[key] = value;
			Save();
		}
	}
}
