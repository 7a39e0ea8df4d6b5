// Stands in for Unity's serialization as Instantiate uses it: which fields are serialized, and the
// copy of a GameObject tree through its serialized fields with references remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, bool> s_Plain = new Dictionary<Type, bool>();
		static readonly object Skip = new object();

		/// <summary>A new instance as the constructor leaves it; types without a parameterless constructor come uninitialized.</summary>
		internal static T CreateInstance<T>(Type type)
		{
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return (T)(ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type));
		}

		// ---- what is serialized ----
		/// <summary>Public or [SerializeField], not static/readonly/const/[NonSerialized], of a serializable type.</summary>
		internal static bool IsSerialized(FieldInfo f) =>
			!f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
			&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
			&& IsSerializableType(f.FieldType, true);

		internal static bool IsSerializableType(Type t, bool allowCollections)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return allowCollections && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return allowCollections && IsSerializableType(t.GetGenericArguments()[0], false);
			return !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
				&& !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
		}

		/// <summary>Serialized fields of a type and its bases (private ones included).</summary>
		internal static FieldInfo[] SerializedFields(Type type)
		{
			if (s_Fields.TryGetValue(type, out FieldInfo[] fs)) return fs;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(f)) list.Add(f);
			return s_Fields[type] = list.ToArray();
		}

		// ---- Instantiate ----
		internal static Object Instantiate(Object original, Transform parent, bool atRoot)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src, map);
			foreach (KeyValuePair<Object, Object> kv in new List<KeyValuePair<Object, Object>>(map))
				if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map);
			root.m_Name = src.m_Name + "(Clone)";
			Transform rt = root.m_Transform, st = src.m_Transform;
			if (parent != null)
			{
				rt.m_Parent = parent;
				parent.m_Children.Add(rt);
			}
			else if (atRoot) { rt.m_LocalPosition = st.position; rt.m_LocalEuler = st.eulerAngles; }
			if (parent == null || parent.gameObject.m_Live)
			{
				var all = new List<GameObject>();
				Collect(root, all);
				foreach (GameObject go in all) Engine.MakeLive(go, Engine.ActiveSceneName);
				root.RefreshActive();
			}
			return map[original];
		}

		internal static void Collect(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform c in go.m_Transform.m_Children) Collect(c.gameObject, into);
		}

		/// <summary>Objects, transforms and empty components of the tree (not live, no messages).</summary>
		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.m_Name, false, src.m_Transform is RectTransform)
			{
				m_ActiveSelf = src.m_ActiveSelf,
			};
			go.m_Transform.CopyFrom(src.m_Transform);
			map[src] = go;
			map[src.m_Transform] = go.m_Transform;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component cc = CreateInstance<Component>(c.GetType());
				cc.m_GameObject = go;
				go.m_Components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in src.m_Transform.m_Children)
			{
				if (child.m_Destroyed) continue;
				GameObject cg = CloneTree(child.gameObject, map);
				cg.m_Transform.m_Parent = go.m_Transform;
				go.m_Transform.m_Children.Add(cg.m_Transform);
			}
			return go;
		}

		/// <summary>Copies the serialized fields of src into dst (same type).</summary>
		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(src.GetType()))
			{
				object v = CopyValue(f.GetValue(src), map, 0);
				if (v != Skip) f.SetValue(dst, v);
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			// A null field stays null in this stub. Unity's serializer cannot hold null for a
			// field of a plain serializable class, so there such a field comes back as a new
			// instance.
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object c) ? c : o;
			Type t = v.GetType();
			if (IsPlain(t)) return v;
			if (depth > 10) return Skip;
			if (t.IsArray)
			{
				var a = (Array)v;
				Array r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e = CopyValue(a.GetValue(i), map, depth + 1); if (e != Skip) r.SetValue(e, i); }
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var r = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) { object e = CopyValue(item, map, depth + 1); r.Add(e == Skip ? null : e); }
				return r;
			}
			if (!IsSerializableType(t, false)) return Skip;
			object copy = CreateInstance<object>(t);
			foreach (FieldInfo f in SerializedFields(t))
			{
				object e = CopyValue(f.GetValue(v), map, depth + 1);
				if (e != Skip) f.SetValue(copy, e);
			}
			return copy;
		}

		/// <summary>Copied as is: primitives, strings, enums and structs made only of those (Vector3, Color...).</summary>
		static bool IsPlain(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (!t.IsValueType) return false;
			if (s_Plain.TryGetValue(t, out bool p)) return p;
			p = true;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (!IsPlain(f.FieldType)) { p = false; break; }
			return s_Plain[t] = p;
		}
	}
}
