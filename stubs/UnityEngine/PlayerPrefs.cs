// Stand-in for UnityEngine.PlayerPrefs: the values are kept in a JSON file in Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints = new Dictionary<string, int>();
			public Dictionary<string, float> floats = new Dictionary<string, float>();
			public Dictionary<string, string> strings = new Dictionary<string, string>();
		}

		static Store store;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Store Values
		{
			get
			{
				if (store == null) store = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) : new Store();
				return store;
			}
		}

		static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values));
		}

		public static bool HasKey(string _key) { return Values.ints.ContainsKey(_key) || Values.floats.ContainsKey(_key) || Values.strings.ContainsKey(_key); }
		public static int GetInt(string _key) { return GetInt(_key, 0); }
		public static int GetInt(string _key, int _default) { return Values.ints.TryGetValue(_key, out int v) ? v : _default; }
		public static float GetFloat(string _key, float _default) { return Values.floats.TryGetValue(_key, out float v) ? v : _default; }
		public static string GetString(string _key) { return Values.strings.TryGetValue(_key, out string v) ? v : ""; }
		public static string GetString(string _key, string _default) { return Values.strings.TryGetValue(_key, out string v) ? v : _default; }
		public static void SetInt(string _key, int _value) { Values.ints[_key] = _value; Save(); }
		public static void SetFloat(string _key, float _value) { Values.floats[_key] = _value; Save(); }
		public static void SetString(string _key, string _value) { Values.strings[_key] = _value; Save(); }

		public static void DeleteAll()
		{
			store = new Store();
			Save();
		}
	}
}
