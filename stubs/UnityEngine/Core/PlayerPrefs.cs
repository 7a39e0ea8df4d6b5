// Stands in for UnityEngine.PlayerPrefs: values kept in a JSON file named by the environment variable
// UNITY_PLAYERPREFS (default PlayerPrefs.json in the current directory); read lazily, written on Save.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;   // int, float or string

		static string FilePath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
				return string.IsNullOrEmpty(p) ? Path.Combine(Environment.CurrentDirectory, "PlayerPrefs.json") : p;
			}
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values != null) return s_Values;
				s_Values = new Dictionary<string, object>();
				string file = FilePath;
				if (File.Exists(file) && new FileInfo(file).Length > 0)
				{
					using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
					foreach (JsonProperty p in doc.RootElement.EnumerateObject())
					{
						JsonElement v = p.Value;
						if (v.ValueKind == JsonValueKind.String) s_Values[p.Name] = v.GetString();
						else if (v.ValueKind == JsonValueKind.Object && v.TryGetProperty("float", out JsonElement f)) s_Values[p.Name] = f.GetSingle();
						else if (v.TryGetInt32(out int i)) s_Values[p.Name] = i;
						else s_Values[p.Name] = v.GetSingle();
					}
				}
				return s_Values;
			}
		}

		/// <summary>Drops the values in memory; the next use reads the file again (Engine.Reset).</summary>
		internal static void Reload() => s_Values = null;

		public static void SetInt(string key, int value) => Values[key] = value;
		public static void SetFloat(string key, float value) => Values[key] = value;
		public static void SetString(string key, string value) => Values[key] = value ?? "";
		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static bool HasKey(string key) => Values.ContainsKey(key);

		/// <summary>Writes every value to the file (ints as numbers, floats as {"float": x}, strings as strings).</summary>
		public static void Save()
		{
			string file = FilePath;
			string dir = Path.GetDirectoryName(Path.GetFullPath(file));
			Directory.CreateDirectory(dir);
			using var stream = new MemoryStream();
			using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
			{
				w.WriteStartObject();
				foreach (KeyValuePair<string, object> kv in Values)
				{
					switch (kv.Value)
					{
						case int i: w.WriteNumber(kv.Key, i); break;
						case float f: w.WriteStartObject(kv.Key); w.WriteNumber("float", f); w.WriteEndObject(); break;
						default: w.WriteString(kv.Key, (string)kv.Value); break;
					}
				}
				w.WriteEndObject();
			}
			File.WriteAllBytes(file, stream.ToArray());
		}
	}
}
