// Stands in for Unity's player loop: the host steps frames (Engine.Step), and the engine sends the
// script messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy), runs coroutines,
// destroys objects at the end of the frame and loads a pending scene. Also Time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Folder of the JSON/text assets read by Resources.Load.</summary>
		public static string ResourcesPath { get; } = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>Raised each Step after coroutines (Animators, then tweens).</summary>
		internal static event Action AfterCoroutines;
		/// <summary>Raised by Reset (e.g. to kill tweens).</summary>
		internal static event Action OnReset;

		internal const string DontDestroyScene = "DontDestroyOnLoad";
		internal static string ActiveSceneName = "";

		static readonly List<GameObject> s_Objects = new List<GameObject>();          // live objects, creation order
		static readonly List<Component> s_Updaters = new List<Component>();
		static readonly List<Component> s_PendingStarts = new List<Component>();
		static readonly List<Object> s_PendingDestroy = new List<Object>();
		static bool s_ObjectsDirty;

		// ---- host API ----
		/// <summary>One frame: time, Starts, Updates, coroutines, animators/tweens, end-of-frame destroys, a pending scene load.</summary>
		public static void Step(float dt)
		{
			Time.Advance(dt);
			Input.BeginFrame();
			RunStarts();
			RunUpdates();
			Coroutines.Run();
			Guard(AfterCoroutines);
			ProcessDestroys();
			SceneManager.ProcessPendingLoad();
			Input.EndFrame();
		}

		/// <summary>Steps frames of 1/30 s until at least that much unscaled time has passed.</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds * 30 - 1e-3);
			for (int i = 0; i < frames; i++) Step(1f / 30);
		}

		/// <summary>Destroys every object at once (DontDestroyOnLoad ones too; OnDisable/OnDestroy run), clears pending
		/// destroys, scene load, coroutines, tweens, Input and the Resources cache, resets Time and reloads PlayerPrefs.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null) DestroyGameObject(go);
			s_PendingDestroy.Clear();
			SceneManager.ClearPending();
			s_Objects.Clear(); s_Updaters.Clear(); s_PendingStarts.Clear();
			Coroutines.Clear();
			Guard(OnReset);
			Resources.ClearCache();
			Input.Reset();
			Time.Reset();
			PlayerPrefs.Reload();
			ActiveSceneName = "";
		}

		/// <summary>What Unity does on application quit here: PlayerPrefs.Save().</summary>
		public static void Quit() => PlayerPrefs.Save();

		// ---- registry ----
		internal static void MakeLive(GameObject go, string scene)
		{
			go.m_Live = true;
			go.m_SceneName = scene;
			s_Objects.Add(go);
			foreach (Component c in go.m_Components) RegisterComponent(c);
		}

		internal static void RegisterComponent(Component c)
		{
			if (c.m_Registered) return;
			c.m_Registered = true;
			Messages m = Messages.For(c.GetType());
			if (m.Update != null) { c.m_Update = (Action)m.Update.CreateDelegate(typeof(Action), c); s_Updaters.Add(c); }
		}

		/// <summary>Live components of a type on active objects, in creation order.</summary>
		internal static IEnumerable<Object> FindLive(Type type, bool firstOnly)
		{
			foreach (GameObject go in s_Objects)
			{
				if (go.m_Destroyed || !go.m_ActiveInHierarchy) continue;
				foreach (Component c in go.m_Components)
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) { yield return c; if (firstOnly) yield break; }
			}
		}

		internal static T[] Cast<T>(Component[] cs)
		{
			var r = new T[cs.Length];
			for (int i = 0; i < cs.Length; i++) r[i] = (T)(object)cs[i];
			return r;
		}

		// ---- messages ----
		/// <summary>The object just became active in the hierarchy, or the behaviour got enabled: Awake once, then OnEnable.</summary>
		internal static void ActivateComponent(Component c)
		{
			if (c.m_Destroyed) return;
			Messages m = Messages.For(c.GetType());
			if (!c.m_Awoken)
			{
				c.m_Awoken = true;
				if (m.Awake != null) Call(c, m.Awake);
				if (c.m_Destroyed || !c.m_GameObject.m_ActiveInHierarchy) return;
			}
			if (c.m_EnableCalled || !c.EnabledForMessages) return;
			c.m_EnableCalled = true;
			if (m.OnEnable != null) Call(c, m.OnEnable);
			if (!c.m_Started && !c.m_StartQueued) { c.m_StartQueued = true; s_PendingStarts.Add(c); }
		}

		internal static void DeactivateComponent(Component c)
		{
			if (!c.m_EnableCalled) return;
			c.m_EnableCalled = false;
			Messages m = Messages.For(c.GetType());
			if (m.OnDisable != null) Call(c, m.OnDisable);
		}

		static void RunStarts()
		{
			while (s_PendingStarts.Count > 0)
			{
				Component[] batch = s_PendingStarts.ToArray();
				s_PendingStarts.Clear();
				foreach (Component c in batch)
				{
					c.m_StartQueued = false;
					if (c.m_Destroyed || c.m_Started || !c.m_EnableCalled) continue;
					c.m_Started = true;
					Messages m = Messages.For(c.GetType());
					if (m.Start == null) continue;
					if (m.StartIsCoroutine)
					{
						try
						{
							var routine = (System.Collections.IEnumerator)m.Start.Invoke(c, null);
							if (routine != null && c is MonoBehaviour mb) mb.StartCoroutine(routine);
						}
						catch (Exception e) { Report(e); }
					}
					else Call(c, m.Start);
				}
			}
		}

		static void RunUpdates()
		{
			List<Component> list = s_Updaters;
			int n = list.Count;
			bool dirty = false;
			for (int i = 0; i < n; i++)
			{
				Component c = list[i];
				if (c.m_Destroyed) { dirty = true; continue; }
				if (!c.m_Started || !c.m_EnableCalled) continue;
				try { c.m_Update(); }
				catch (Exception e) { Report(e); }
			}
			if (dirty) list.RemoveAll(c => c.m_Destroyed);
		}

		static void Call(Component c, MethodInfo m)
		{
			try { m.Invoke(c, null); }
			catch (Exception e) { Report(e); }
		}

		static void Guard(Action a)
		{
			if (a == null) return;
			try { a(); } catch (Exception e) { Report(e); }
		}

		/// <summary>Logs a script exception like Unity does.</summary>
		internal static void Report(Exception e)
		{
			while (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
			Debug.LogException(e);
		}

		// ---- destruction ----
		internal static void QueueDestroy(Object o) { if (!s_PendingDestroy.Contains(o)) s_PendingDestroy.Add(o); }

		static void ProcessDestroys()
		{
			while (s_PendingDestroy.Count > 0)
			{
				Object[] batch = s_PendingDestroy.ToArray();
				s_PendingDestroy.Clear();
				foreach (Object o in batch) DestroyGameObject((GameObject)o);
			}
			if (s_ObjectsDirty) { s_Objects.RemoveAll(g => g.m_Destroyed); s_ObjectsDirty = false; }
		}

		internal static void DestroyGameObject(GameObject go)
		{
			if (go.m_Destroyed || go.m_BeingDestroyed) return;
			var all = new List<GameObject>();
			Cloner.Collect(go, all);
			foreach (GameObject g in all) g.m_BeingDestroyed = true;
			go.RefreshActive();                                   // OnDisable down the tree
			foreach (GameObject g in all)
				if (g.m_Live)
					foreach (Component c in g.m_Components.ToArray())
						if (c.m_Awoken && !c.m_Destroyed)
						{
							Messages m = Messages.For(c.GetType());
							if (m.OnDestroy != null) Call(c, m.OnDestroy);
						}
			go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
			foreach (GameObject g in all)
			{
				g.m_Destroyed = true;
				g.m_ActiveInHierarchy = false;
				foreach (Component c in g.m_Components) c.m_Destroyed = true;
				Coroutines.StopAllOf(g);
			}
			s_ObjectsDirty = true;
		}

		/// <summary>Scene change: every live root not kept with DontDestroyOnLoad goes at once.</summary>
		internal static void DestroySceneObjects()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null && go.m_SceneName != DontDestroyScene) DestroyGameObject(go);
			s_Objects.RemoveAll(g => g.m_Destroyed);
			s_PendingDestroy.RemoveAll(o => o.m_Destroyed);
		}

		// ---- reflection ----
		/// <summary>An instance method by name with that many parameters, declared on the type or a base below Component.</summary>
		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition) return m;
			return null;
		}

		internal sealed class Messages
		{
			public MethodInfo Awake, OnEnable, Start, Update, OnDisable, OnDestroy;
			public bool StartIsCoroutine;
			static readonly Dictionary<Type, Messages> s_Cache = new Dictionary<Type, Messages>();

			public static Messages For(Type type)
			{
				if (s_Cache.TryGetValue(type, out Messages m)) return m;
				m = new Messages
				{
					Awake = Find(type, "Awake"), OnEnable = Find(type, "OnEnable"), Start = FindMethod(type, "Start", 0),
					Update = Find(type, "Update"),
					OnDisable = Find(type, "OnDisable"), OnDestroy = Find(type, "OnDestroy"),
				};
				m.StartIsCoroutine = m.Start != null && typeof(System.Collections.IEnumerator).IsAssignableFrom(m.Start.ReturnType);
				return s_Cache[type] = m;
			}

			static MethodInfo Find(Type type, string name)
			{
				MethodInfo m = FindMethod(type, name, 0);
				return m != null && m.ReturnType == typeof(void) ? m : null;
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float timeSinceLevelLoad { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1;

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			unscaledTime += dt;
			timeSinceLevelLoad += deltaTime;
		}

		internal static void LevelLoaded() => timeSinceLevelLoad = 0;

		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = time = unscaledTime = timeSinceLevelLoad = 0;
			frameCount = 0;
			timeScale = 1;
		}
	}
}
