// Stand-in for Unity's PlayerPrefs: ints and floats by key, kept in a file so that a later start
// finds them. The file's path is a setting: PLAYERPREFS_FILE, else a file in the user's data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ClawMachine", "playerprefs.txt");
		static Dictionary<string, object> prefs;

		public static string FilePath
		{
			get => path;
			set
			{
				path = value;
				prefs = null;
			}
		}

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs == null)
				{
					prefs = new Dictionary<string, object>();
					if (File.Exists(path))
						foreach (string[] f in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(f => f.Length == 3))
							prefs[f[0]] = f[1] == "i" ? int.Parse(f[2], CultureInfo.InvariantCulture) : (object)float.Parse(f[2], CultureInfo.InvariantCulture);
				}
				return prefs;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;

		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);

		static void Set(string key, object value)
		{
			Prefs[key] = value;
			Save();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllLines(path, Prefs.Select(p => p.Key + "\t" + (p.Value is int ? "i" : "f") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
		}
	}
}

// HandleRotation only names this namespace in a using.
namespace UnityEngine.SocialPlatforms
{
}
