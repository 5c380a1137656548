using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace PELTARO
{
	/// <summary>
	/// A small key-value store meant to outlive a reinstall (on a device it would be the keychain
	/// or shared storage). Here it is one JSON file under the persistent data path, read and
	/// written whole on each call.
	/// </summary>
	public static class ReinstallPersistent
	{
		private const string FILE_NAME = "ReinstallPersistent.json";

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
		}

		/// <summary>
		/// The stored value, or null when the key (or the file) is missing.
		/// </summary>
		public static string GetValue(string key)
		{
			Dictionary<string, string> values = Load();
			string value;
			if (values.TryGetValue(key, out value))
			{
				return value;
			}
			return null;
		}

		/// <summary>
		/// Adds or replaces the key and writes the file at once.
		/// </summary>
		public static void SetKeyValue(string key, string value)
		{
			Dictionary<string, string> values = Load();
			values[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
		}

		private static Dictionary<string, string> Load()
		{
			string path = FilePath;
			if (!File.Exists(path))
			{
				return new Dictionary<string, string>();
			}
			Dictionary<string, string> values = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path));
			return values ?? new Dictionary<string, string>();
		}
	}
}
