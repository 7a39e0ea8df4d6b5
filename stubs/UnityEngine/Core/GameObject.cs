// Stands in for UnityEngine.GameObject: components, activation (Awake/OnEnable/OnDisable), scene membership.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_ActiveInHierarchy;   // cached: activeSelf of this and every parent
		internal bool m_BeingDestroyed;
		internal bool m_Live;                // in the scene (gets messages); false for prefab templates
		internal string m_SceneName;         // meaningful on roots; children report their root's scene

		public GameObject(string name) : this(name, true, false) { }
		public GameObject(string name, params Type[] components) : this(name, true, Array.Exists(components, t => typeof(RectTransform).IsAssignableFrom(t)))
		{
			foreach (Type t in components) AddComponent(t);
		}

		/// <summary>Live objects join the active scene at once; templates (prefab assets) and clones under construction do not.</summary>
		internal GameObject(string name, bool live, bool rect)
		{
			m_Name = name;
			m_Transform = rect ? new RectTransform() : new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (live) { Engine.MakeLive(this, Engine.ActiveSceneName); RefreshActive(); }
		}

		public Transform transform => m_Transform;
		public GameObject gameObject => this;
		public bool activeSelf => m_ActiveSelf;
		public bool activeInHierarchy => m_ActiveInHierarchy && !m_Destroyed;
		public Scene scene => new Scene(m_Transform.root.gameObject.m_SceneName ?? "");

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			RefreshActive();
		}

		/// <summary>Recomputes activeInHierarchy below here and sends OnEnable/Awake or OnDisable to what changed.</summary>
		internal void RefreshActive()
		{
			Transform p = m_Transform.m_Parent;
			bool now = m_ActiveSelf && (p == null || p.gameObject.m_ActiveInHierarchy) && !m_BeingDestroyed && !m_Destroyed;
			if (now == m_ActiveInHierarchy) return;
			m_ActiveInHierarchy = now;
			if (m_Live)
			{
				foreach (Component c in m_Components.ToArray())
				{
					if (m_ActiveInHierarchy != now) return;  // a callback flipped us again; that call did the rest
					if (now) Engine.ActivateComponent(c); else Engine.DeactivateComponent(c);
				}
				if (!now) Coroutines.StopAllOf(this);
			}
			foreach (Transform child in m_Transform.m_Children.ToArray())
				if (child.m_Parent == m_Transform) child.gameObject.RefreshActive();
		}

		// ---- components ----
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			if (m_Destroyed) throw new InvalidOperationException("AddComponent on a destroyed GameObject");
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
				throw new ArgumentException($"AddComponent: {type} is not a concrete Component type");
			if (typeof(Transform).IsAssignableFrom(type)) return m_Transform;
			// Only the first type a RequireComponent names (m_Type0) gets added here, whereas
			// Unity's RequireComponent can name up to three types and adds each missing one.
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			Component c = Cloner.CreateInstance<Component>(type);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (m_Live)
			{
				Engine.RegisterComponent(c);
				if (m_ActiveInHierarchy) Engine.ActivateComponent(c);
			}
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>() => Engine.Cast<T>(GetComponents(typeof(T)));
		public Component[] GetComponents(Type type)
		{
			var list = new List<Component>();
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) list.Add(c);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			if (!includeInactive && !m_ActiveInHierarchy) return null;
			Component c = GetComponent(type);
			if (c != null) return c;
			foreach (Transform child in m_Transform.m_Children)
				if ((c = child.gameObject.GetComponentInChildren(type, includeInactive)) != null) return c;
			return null;
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Engine.Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			var list = new List<Component>();
			CollectInChildren(type, includeInactive, list);
			return list.ToArray();
		}
		void CollectInChildren(Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !m_ActiveInHierarchy) return;
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) list.Add(c);
			foreach (Transform child in m_Transform.m_Children) child.gameObject.CollectInChildren(type, includeInactive, list);
		}
		/// <summary>This object or the nearest parent with such a component (inactive objects included, more lenient than Unity).</summary>
		public T GetComponentInParent<T>(bool includeInactive = false) => (T)(object)GetComponentInParent(typeof(T), includeInactive);
		public Component GetComponentInParent(Type type, bool includeInactive = false)
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				Component c = t.gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
	}
}
