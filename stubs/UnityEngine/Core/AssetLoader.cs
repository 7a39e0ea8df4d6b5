// Stands in for Unity's asset import: reads src/Resources/<path>.json into templates and asset objects.
// A prefab: {"name", "active", "position": [x,y,z], "sizeDelta": [w,h], "components": [{"type": "Full.Name",
// <field>: <value>...}], "children": [...]}; an asset: {"type": "Full.Name", <field>: <value>...}. Keys are
// C# field names (unknown keys are errors); {"ref": "Child/Grandchild"} points into the prefab ("" is its
// root), {"asset": "Path"} at another resource (art with no file is a blank placeholder named by its path).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	internal static class AssetLoader
	{
		sealed class Ctx
		{
			public string File;
			public GameObject Root;   // prefab root for {"ref"}; null in assets
		}

		static readonly HashSet<string> s_NodeKeys = new HashSet<string> { "name", "active", "position", "sizeDelta", "components", "children" };
		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
		static readonly Dictionary<Type, Dictionary<string, FieldInfo>> s_FieldMaps = new Dictionary<Type, Dictionary<string, FieldInfo>>();

		/// <summary>Reads a .json file: with a top-level "type" an asset object, otherwise a prefab (template root).
		/// The result is put in the cache before its fields are read, so assets may refer to each other.</summary>
		internal static Object LoadFile(string path, string file, Dictionary<string, Object> cache)
		{
			var ctx = new Ctx { File = "Resources/" + path + ".json" };
			try
			{
				using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
				JsonElement root = doc.RootElement;
				if (root.ValueKind != JsonValueKind.Object) throw new FormatException("the top level must be a JSON object");
				string name = path.Substring(path.LastIndexOf('/') + 1);
				if (root.TryGetProperty("type", out JsonElement typeName))
				{
					Type type = FindType(typeName.GetString());
					if (!typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
						throw new FormatException($"asset type {type.FullName} must be a non-component UnityEngine.Object (e.g. a ScriptableObject)");
					Object asset = Cloner.CreateInstance<Object>(type);
					asset.m_Name = name;
					cache[path] = asset;
					SetFields(asset, root, ctx, "type");
					return asset;
				}
				var pending = new List<(Component, JsonElement)>();
				GameObject go = BuildNode(root, null, name, ctx, pending);
				go.RefreshActive();
				ctx.Root = go;
				cache[path] = go;
				foreach ((Component c, JsonElement json) in pending) SetFields(c, json, ctx, "type");
				return go;
			}
			catch (Exception e) when (!(e is AssetException))
			{
				cache.Remove(path);
				throw new AssetException($"{ctx.File}: {e.Message}", e);
			}
			catch
			{
				cache.Remove(path);
				throw;
			}
		}

		// ---- prefabs ----
		static GameObject BuildNode(JsonElement node, Transform parent, string defaultName, Ctx ctx, List<(Component, JsonElement)> pending)
		{
			if (node.ValueKind != JsonValueKind.Object) throw new FormatException("a prefab node must be a JSON object");
			foreach (JsonProperty p in node.EnumerateObject())
				if (!s_NodeKeys.Contains(p.Name)) throw new FormatException($"unknown prefab node key '{p.Name}' (node '{defaultName}'); allowed: {string.Join(", ", s_NodeKeys)}");
			string name = node.TryGetProperty("name", out JsonElement n) ? n.GetString() : defaultName;
			var types = new List<(Type, JsonElement)>();
			if (node.TryGetProperty("components", out JsonElement comps))
				foreach (JsonElement c in comps.EnumerateArray())
				{
					if (!c.TryGetProperty("type", out JsonElement tn)) throw new FormatException($"a component of '{name}' has no \"type\"");
					Type t = FindType(tn.GetString());
					if (!typeof(Component).IsAssignableFrom(t)) throw new FormatException($"{t.FullName} (on '{name}') is not a Component");
					types.Add((t, c));
				}
			bool rect = parent is RectTransform || node.TryGetProperty("sizeDelta", out _)
				|| types.Any(tc => typeof(RectTransform).IsAssignableFrom(tc.Item1) || NeedsRect(tc.Item1));
			var go = new GameObject(name, false, rect);
			if (node.TryGetProperty("active", out JsonElement a)) go.m_ActiveSelf = a.GetBoolean();
			Transform tr = go.m_Transform;
			if (node.TryGetProperty("position", out JsonElement pos)) tr.m_LocalPosition = (Vector3)Convert(pos, typeof(Vector3), ctx, name + ".position");
			if (node.TryGetProperty("sizeDelta", out JsonElement sd)) ((RectTransform)tr).sizeDelta = (Vector2)Convert(sd, typeof(Vector2), ctx, name + ".sizeDelta");
			if (parent != null) { tr.m_Parent = parent; parent.m_Children.Add(tr); }

			var claimed = new HashSet<Component>();
			foreach ((Type t, JsonElement json) in types)
			{
				Component c;
				if (typeof(Transform).IsAssignableFrom(t)) c = go.m_Transform;
				else
				{
					c = go.m_Components.FirstOrDefault(x => x.GetType() == t && !claimed.Contains(x) && !(x is Transform)) ?? go.AddComponent(t);
					claimed.Add(c);
				}
				pending.Add((c, json));
			}
			if (node.TryGetProperty("children", out JsonElement children))
				foreach (JsonElement child in children.EnumerateArray()) BuildNode(child, tr, "GameObject", ctx, pending);
			return go;
		}

		static bool NeedsRect(Type t)
		{
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.m_Type0 == typeof(RectTransform)) return true;
			return false;
		}

		// ---- fields and values ----
		static void SetFields(object target, JsonElement json, Ctx ctx, string skip)
		{
			Type type = target.GetType();
			Dictionary<string, FieldInfo> fields = FieldMap(type);
			foreach (JsonProperty p in json.EnumerateObject())
			{
				if (p.Name == skip) continue;
				// A key that matches no field stops the load with an error. Unity's own
				// deserialization drops serialized data that has no matching field and goes on
				// without a message.
				if (!fields.TryGetValue(p.Name, out FieldInfo f))
					throw new FormatException($"{type.FullName} has no field '{p.Name}'");
				if (!Cloner.IsSerialized(f))
					throw new FormatException($"field '{p.Name}' of {type.FullName} is not serialized (needs public or [SerializeField], not readonly/static/[NonSerialized], of a serializable type)");
				f.SetValue(target, Convert(p.Value, f.FieldType, ctx, type.Name + "." + p.Name));
			}
		}

		static Dictionary<string, FieldInfo> FieldMap(Type type)
		{
			if (s_FieldMaps.TryGetValue(type, out var map)) return map;
			map = new Dictionary<string, FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					string key = f.GetCustomAttribute<SerializedNameAttribute>()?.Name ?? f.Name;
					if (!map.ContainsKey(key)) map[key] = f;
				}
			return s_FieldMaps[type] = map;
		}

		static object Convert(JsonElement v, Type t, Ctx ctx, string where)
		{
			try { return ConvertValue(v, t, ctx, where); }
			catch (Exception e) when (!(e is FormatException))
			{
				throw new FormatException($"{where}: can't read {v.ValueKind} {Short(v)} as {t.Name}: {e.Message}", e);
			}
		}

		static object ConvertValue(JsonElement v, Type t, Ctx ctx, string where)
		{
			FormatException Bad(string expected) => new FormatException($"{where}: expected {expected} for {t.Name}, got {Short(v)}");
			if (v.ValueKind == JsonValueKind.Null)
			{
				if (t.IsValueType) throw Bad("a value");
				return null;
			}
			if (t == typeof(string))
				return v.ValueKind switch
				{
					JsonValueKind.String => v.GetString(),
					JsonValueKind.True => "true",
					JsonValueKind.False => "false",
					_ => throw Bad("a scalar"),
				};
			if (t == typeof(bool))
				return v.ValueKind == JsonValueKind.True ? true : v.ValueKind == JsonValueKind.False ? (object)false : throw Bad("true/false");
			if (t.IsEnum)
			{
				if (v.ValueKind == JsonValueKind.String)
				{
					// Enums are read only by a name that is defined on the type; a number or an
					// undefined name is rejected. Unity stores enum fields as integer values and
					// keeps an integer even when the type defines no member for it.
					if (Enum.TryParse(t, v.GetString(), false, out object e) && Enum.IsDefined(t, e)) return e;
					throw Bad("one of " + string.Join("/", Enum.GetNames(t)));
				}
				throw Bad("an enum name");
			}
			if (t.IsPrimitive)
			{
				if (v.ValueKind != JsonValueKind.Number) throw Bad("a number");
				if (t == typeof(float)) return v.GetSingle();
				if (!v.TryGetInt64(out long l)) throw Bad("an integer");
				return System.Convert.ChangeType(l, t, CultureInfo.InvariantCulture);
			}
			if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color))
			{
				if (v.ValueKind != JsonValueKind.Array) throw Bad("an array of numbers");
				float[] f = v.EnumerateArray().Select(e => e.GetSingle()).ToArray();
				int n = t == typeof(Vector2) ? 2 : 3;
				if (f.Length != n) throw Bad($"{n} numbers");
				if (t == typeof(Vector2)) return new Vector2(f[0], f[1]);
				if (t == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
				// A Color is read from exactly three numbers and its alpha is always 1, so "[1, 0,
				// 0]" gives opaque red. Unity's Color also serializes alpha as a fourth component,
				// and here that component can't be set from the file.
				return new Color(f[0], f[1], f[2], 1);
			}
			if (t.IsArray)
			{
				if (v.ValueKind != JsonValueKind.Array) throw Bad("an array");
				Type et = t.GetElementType();
				var items = v.EnumerateArray().ToList();
				Array arr = Array.CreateInstance(et, items.Count);
				for (int i = 0; i < items.Count; i++) arr.SetValue(Convert(items[i], et, ctx, $"{where}[{i}]"), i);
				return arr;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				if (v.ValueKind != JsonValueKind.Array) throw Bad("an array");
				Type et = t.GetGenericArguments()[0];
				var list = (IList)Activator.CreateInstance(t);
				int i = 0;
				foreach (JsonElement e in v.EnumerateArray()) list.Add(Convert(e, et, ctx, $"{where}[{i++}]"));
				return list;
			}
			if (typeof(Object).IsAssignableFrom(t))
			{
				if (v.ValueKind != JsonValueKind.Object) throw Bad("{\"ref\": path} or {\"asset\": path}");
				if (v.TryGetProperty("ref", out JsonElement r)) return ResolveRef(r.GetString(), t, ctx, where);
				if (v.TryGetProperty("asset", out JsonElement a))
				{
					Object asset = Resources.Load(a.GetString(), t);
					// An "asset" path that Resources can't load ends the whole load with an error.
					// Unity instead leaves such a missing reference as a null object and raises no
					// error when the asset loads.
					if (asset == null) throw new FormatException($"{where}: no asset '{a.GetString()}' of type {t.Name} in Resources");
					return asset;
				}
				if (v.TryGetProperty("type", out JsonElement tn) && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject))
				{
					Type it = FindType(tn.GetString());
					if (!t.IsAssignableFrom(it) || !typeof(Object).IsAssignableFrom(it)) throw new FormatException($"{where}: {it.FullName} is not a {t.Name}");
					Object inline = Cloner.CreateInstance<Object>(it);
					inline.m_Name = it.Name;
					SetFields(inline, v, ctx, "type");
					return inline;
				}
				throw Bad("{\"ref\": path} or {\"asset\": path}");
			}
			if (Cloner.IsSerializableType(t, false))
			{
				if (v.ValueKind != JsonValueKind.Object) throw Bad("a JSON object");
				object o = Cloner.CreateInstance<object>(t);
				SetFields(o, v, ctx, null);
				return o;
			}
			throw new FormatException($"{where}: type {t.FullName} can't be read from an asset (not serializable)");
		}

		static object ResolveRef(string path, Type t, Ctx ctx, string where)
		{
			if (ctx.Root == null) throw new FormatException($"{where}: \"ref\" works only inside a prefab");
			Transform tr = ctx.Root.m_Transform;
			if (!string.IsNullOrEmpty(path))
				foreach (string part in path.Split('/'))
				{
					Transform next = tr.m_Children.FirstOrDefault(c => c.gameObject.m_Name == part);
					tr = next ?? throw new FormatException($"{where}: ref '{path}': no child '{part}' under '{tr.gameObject.m_Name}'");
				}
			if (t == typeof(GameObject)) return tr.gameObject;
			if (t.IsInstanceOfType(tr)) return tr;
			Component c = tr.gameObject.GetComponent(t);
			return c ?? throw new FormatException($"{where}: ref '{path}': '{tr.gameObject.m_Name}' has no {t.Name}");
		}

		static string Short(JsonElement v)
		{
			string s = v.GetRawText();
			return s.Length > 60 ? s.Substring(0, 60) + "..." : s;
		}

		// ---- types ----
		/// <summary>A type by full name in the loaded assemblies.</summary>
		internal static Type FindType(string name)
		{
			if (string.IsNullOrEmpty(name)) throw new FormatException("empty \"type\"");
			if (s_Types.TryGetValue(name, out Type t)) return t;
			t = Search(name);
			return s_Types[name] = t ?? throw new FormatException($"unknown type '{name}' (use the full name, e.g. Game.Objects.Container)");
		}

		static Type Search(string name)
		{
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = asm.GetType(name, false);
				if (t != null) return t;
			}
			return null;
		}
	}

	/// <summary>An asset file that could not be read; the message names the file and the key.</summary>
	public sealed class AssetException : Exception
	{
		public AssetException(string message, Exception inner) : base(message, inner) { }
	}
}
