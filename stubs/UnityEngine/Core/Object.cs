// Stands in for UnityEngine.Object: names, fake null after Destroy, Instantiate, Destroy and Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal string m_Name = "";
		[NonSerialized] internal bool m_Destroyed;
		[NonSerialized] readonly int m_InstanceID = ++s_NextID;
		static int s_NextID;

		public string name
		{
			get => this is Component c ? c.gameObject?.m_Name : m_Name;
			set { if (this is Component c) c.gameObject.m_Name = value; else m_Name = value; }
		}

		public override string ToString() => $"{name} ({GetType().FullName})";

		/// <summary>As in Unity: a destroyed object equals null; two live or destroyed objects are equal only when the same.</summary>
		static bool Compare(Object a, Object b)
		{
			if ((object)b == null) return (object)a == null || a.m_Destroyed;
			if ((object)a == null) return b.m_Destroyed;
			return ReferenceEquals(a, b);
		}
		public static bool operator ==(Object a, Object b) => Compare(a, b);
		public static bool operator !=(Object a, Object b) => !Compare(a, b);
		public static implicit operator bool(Object o) => (object)o != null && !o.m_Destroyed;
		public override bool Equals(object other) => (other == null || other is Object) && Compare(this, other as Object);
		public override int GetHashCode() => m_InstanceID;

		// ---- Instantiate ----
		public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, true);
		public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent, false);
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);

		// ---- Destroy ----
		/// <summary>Destroys a GameObject (with its children) at the end of the frame.</summary>
		public static void Destroy(Object obj) { if (obj) Engine.QueueDestroy(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.m_SceneName = Engine.DontDestroyScene;
		}

		// ---- Find ----
		/// <summary>The first such component (or GameObject) on an active live object, in creation order.</summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (Object o in Engine.FindLive(typeof(T), true)) return (T)o;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach (Object o in Engine.FindLive(typeof(T), false)) list.Add((T)o);
			return list.ToArray();
		}
	}
}
