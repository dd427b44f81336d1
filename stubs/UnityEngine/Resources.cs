// Stand-in for UnityEngine.Resources: loads from the Resources folder beside the program (src/Resources, copied to the output).
// "Name.prefab" is a prefab written as JSON, { "ComponentTypeName": { field: value, ... } }, whose components' public fields
// are filled from it as Unity's serializer does; "Name.txt" or "Name.json" loads as a TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static readonly JsonSerializerSettings fieldSettings = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };

		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string _path) { return Load(_path, typeof(Object)); }
		public static T Load<T>(string _path) where T : Object { return Load(_path, typeof(T)) as T; }

		public static Object Load(string _path, Type _type)
		{
			string file = Path.Combine(Root, _path);
			if (_type.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab")) return Cached(file + ".prefab", () => LoadPrefab(file + ".prefab", Path.GetFileName(_path)));
			if (_type.IsAssignableFrom(typeof(TextAsset)))
				foreach (string extension in new[] { ".txt", ".json" })
					if (File.Exists(file + extension)) return Cached(file + extension, () => new TextAsset(File.ReadAllText(file + extension)) { name = Path.GetFileName(_path) });
			// No sound files ship: a sound loads as a blank clip of its name.
			if (_type == typeof(AudioClip)) return Cached(file + ".audio", () => new AudioClip { name = Path.GetFileName(_path) });
			return null;
		}

		static Object Cached(string _file, Func<Object> _load)
		{
			if (!loaded.TryGetValue(_file, out Object asset)) loaded[_file] = asset = _load();
			return asset;
		}

		static GameObject LoadPrefab(string _file, string _name)
		{
			GameObject prefab = new GameObject(_name, false);
			foreach (JProperty component in JObject.Parse(File.ReadAllText(_file)).Properties())
			{
				Type type = FindType(component.Name);
				if (type == null)
				{
					Debug.LogError("Resources: no component type " + component.Name + " for " + _name);
					continue;
				}
				JsonConvert.PopulateObject(component.Value.ToString(), prefab.AddComponent(type), fieldSettings);
			}
			return prefab;
		}

		static Type FindType(string _name)
		{
			foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (assembly.IsDynamic || assembly.FullName.StartsWith("System") || assembly.FullName.StartsWith("Microsoft")) continue;
				foreach (Type type in assembly.GetTypes())
					if (type.Name == _name || type.FullName == _name) return type;
			}
			return null;
		}
	}

	public class TextAsset : Object
	{
		readonly string content;
		public TextAsset(string _text) { content = _text; }
		public string text { get { return content; } }
	}
}
