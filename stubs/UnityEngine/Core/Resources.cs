// Stands in for UnityEngine.Resources: reads assets from Engine.ResourcesPath — <path>.json prefabs
// (templates outside the scene) and ScriptableObject-like assets, <path>.txt text, placeholders for art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Json = new Dictionary<string, Object>();
		static readonly Dictionary<(Type, string), Object> s_Other = new Dictionary<(Type, string), Object>();

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		/// <summary>A prefab gives its root GameObject, or for a component type that component of the root;
		/// an asset file gives the asset when it has the type; Sprite/Texture2D/AudioClip/Material with no file give a
		/// placeholder named by the path; TextAsset reads &lt;path&gt;.txt (null when missing, as in Unity).</summary>
		public static Object Load(string path, Type type)
		{
			string file = Path.Combine(Engine.ResourcesPath, path);
			if (typeof(TextAsset).IsAssignableFrom(type))
			{
				if (s_Other.TryGetValue((typeof(TextAsset), path), out Object t)) return t;
				if (File.Exists(file + ".txt"))
					return s_Other[(typeof(TextAsset), path)] = new TextAsset(File.ReadAllText(file + ".txt", Encoding.UTF8)) { m_Name = LastSegment(path) };
				return null;
			}
			if (File.Exists(file + ".json"))
			{
				if (!s_Json.TryGetValue(path, out Object asset)) asset = AssetLoader.LoadFile(path, file + ".json", s_Json);
				if (asset is GameObject go)
				{
					if (type == typeof(GameObject)) return go;
					if (typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
					return null;
				}
				return type.IsInstanceOfType(asset) ? asset : null;
			}
			if (type == typeof(Sprite) || type == typeof(Texture2D) || type == typeof(AudioClip) || type == typeof(Material))
			{
				if (!s_Other.TryGetValue((type, path), out Object p))
				{
					p = (Object)Activator.CreateInstance(type);
					p.m_Name = path;
					s_Other[(type, path)] = p;
				}
				return p;
			}
			return null;
		}

		internal static void ClearCache() { s_Json.Clear(); s_Other.Clear(); }

		static string LastSegment(string path) => path.Substring(path.LastIndexOf('/') + 1);
	}
}
