// Stands in for UnityEngine.SceneManagement: scenes are built in code by builders the host registers;
// LoadScene takes effect at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; }
		internal Scene(string name) { this.name = name; }
		public override string ToString() => name;
	}

	public static class SceneManager
	{
		static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
		static string s_Pending;

		/// <summary>Host API: the code that builds the scene of that name.</summary>
		public static void Register(string name, Action build)
		{
			s_Builders[name] = build;
		}

		/// <summary>At the end of the frame: destroys every object not kept with DontDestroyOnLoad, resets
		/// timeSinceLevelLoad, makes the scene active and runs its builder.</summary>
		public static void LoadScene(string sceneName)
		{
			if (!s_Builders.ContainsKey(sceneName))
				throw new ArgumentException($"Scene '{sceneName}' couldn't be loaded because no builder is registered for it (SceneManager.Register).");
			s_Pending = sceneName;
		}

		public static Scene GetActiveScene() => new Scene(Engine.ActiveSceneName);

		internal static void ClearPending() => s_Pending = null;

		internal static void ProcessPendingLoad()
		{
			if (s_Pending == null) return;
			string name = s_Pending;
			s_Pending = null;
			Engine.DestroySceneObjects();
			Time.LevelLoaded();
			Engine.ActiveSceneName = name;
			s_Builders[name]();   // host code: its exceptions reach the host
		}
	}
}
