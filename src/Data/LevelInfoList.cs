using System.Collections.Generic;
using UnityEngine;

namespace Data {
	/// <summary>
	/// All levels, loaded once from Resources/Data/LevelInfoList. A level's ID is its index.
	/// </summary>
	[CreateAssetMenu(fileName = "Assets/Resources/Data/LevelInfoList", menuName = "GameConfigs/Data/LevelInfoList", order = 1)]
	public class LevelInfoList : ScriptableObject {
		[SerializeField]
		private List<LevelInfo> levels = null;

		private static LevelInfoList instance;

		private static LevelInfoList Instance {
			get {
				Init();
				return instance;
			}
		}

		internal static void Init() {
			if (instance == null)
				instance = Resources.Load<LevelInfoList>("Data/LevelInfoList");
		}

		/// <summary>
		/// Null for an unknown ID.
		/// </summary>
		public static LevelInfo GetLevel(int id) {
			if (id < 0 || id >= Instance.levels.Count)
				return null;
			return Instance.levels[id];
		}

		public static List<LevelInfo> GetAllLevels() {
			return new List<LevelInfo>(Instance.levels);
		}
	}
}
