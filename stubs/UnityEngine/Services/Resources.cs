// Stand-in for Unity's Resources: text assets are files under Resources.Root (path + .xml/.txt/.bytes/.json);
// a prefab path answers the asset the host registered there, or else a blank placeholder GameObject; other asset
// types answer a blank instance. Answers are cached per path, and all of them are kept out of the scene.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] TextExtensions = { ".xml", ".txt", ".bytes", ".json" };
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static void Register(string path, Object asset)
		{
			Object.MarkAsAsset(asset);
			registered[path] = asset;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (registered.TryGetValue(path, out asset) && asset != null && systemTypeInstance.IsInstanceOfType(asset))
				return asset;

			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				if (FindTextFile(path) != null)
					return Cached(typeof(TextAsset), path);
				if (systemTypeInstance == typeof(TextAsset))
					return null;
			}
			if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)))
				return Cached(typeof(GameObject), path);
			// Component and abstract types give null here, while Unity can answer a component
			// found on a prefab at that path.
			if (!typeof(Object).IsAssignableFrom(systemTypeInstance) || typeof(Component).IsAssignableFrom(systemTypeInstance)
				|| systemTypeInstance.IsAbstract)
				return null;
			return Cached(systemTypeInstance, path);
		}

		static Object Cached(Type type, string path)
		{
			string key = type.FullName + ":" + path;
			Object asset;
			if (cache.TryGetValue(key, out asset) && asset != null)
				return asset;

			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(TextAsset))
			{
				byte[] bytes = File.ReadAllBytes(FindTextFile(path));
				string text;
				using (StreamReader reader = new StreamReader(new MemoryStream(bytes), true))
					text = reader.ReadToEnd();
				asset = new TextAsset(name, bytes, text);
			}
			else if (type == typeof(GameObject))
			{
				asset = new GameObject(name);
			}
			else
			{
				asset = (Object)Activator.CreateInstance(type);
				asset.name = name;
			}
			Object.MarkAsAsset(asset);
			cache[key] = asset;
			return asset;
		}

		static string FindTextFile(string path)
		{
			foreach (string extension in TextExtensions)
			{
				string file = Path.Combine(Root, path + extension);
				if (File.Exists(file))
					return file;
			}
			return null;
		}
	}
}
