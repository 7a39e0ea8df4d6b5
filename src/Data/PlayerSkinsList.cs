using UnityEngine;

namespace Data {
	/// <summary>
	/// The cooks' skin prefabs, loaded once from Resources/Skins/PlayerSkinsList. A skin's ID is its
	/// index.
	/// </summary>
	[CreateAssetMenu(fileName = "Assets/Resources/Skins/PlayerSkinsList", menuName = "GameConfigs/Data/PlayerSkinsList", order = 1)]
	public class PlayerSkinsList : ScriptableObject {
		[SerializeField]
		private GameObject[] skins = null;

		private static PlayerSkinsList instance;

		public static GameObject GetSkin(int id) {
			if (instance == null)
				instance = Resources.Load<PlayerSkinsList>("Skins/PlayerSkinsList");
			return instance.skins[id];
		}
	}
}
