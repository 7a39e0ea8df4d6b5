using System.Collections.Generic;
using UnityEngine;

namespace Data {
	/// <summary>
	/// Every food of the game, loaded once from Resources/Data/FoodList. There is one FoodInfo per
	/// food, so FoodInfos and their Names can be compared by reference.
	/// </summary>
	[CreateAssetMenu(fileName = "Assets/Resources/Data/FoodList", menuName = "GameConfigs/Data/FoodList", order = 1)]
	public class FoodList : ScriptableObject {
		[SerializeField]
		private FoodInfo[] foods = null;
		[SerializeField]
		private FoodName coal = null;
		[SerializeField]
		private Sprite cutIcon = null;
		[SerializeField]
		private Sprite fryIcon = null;
		[SerializeField]
		private Sprite boilIcon = null;

		private Dictionary<FoodName, FoodInfo> foodsByName;

		private static FoodList instance;

		private static FoodList Instance {
			get {
				Init();
				return instance;
			}
		}

		internal static FoodInfo[] Foods { get { return Instance.foods; } }

		/// <summary>
		/// What a burnt pan holds.
		/// </summary>
		public static FoodInfo Coal { get { return GetFood(Instance.coal); } }

		/// <summary>
		/// Loads only on the first call. The accessors call it too, so the list is there whoever
		/// reads it first.
		/// </summary>
		internal static void Init() {
			if (instance != null)
				return;
			instance = Resources.Load<FoodList>("Data/FoodList");
			instance.foodsByName = new Dictionary<FoodName, FoodInfo>();
			for (int i = 0; i < instance.foods.Length; i++) {
				instance.foodsByName.Add(instance.foods[i].Name, instance.foods[i]);
			}
		}

		public static FoodInfo GetFood(string name) {
			return GetFood((FoodName)name);
		}

		/// <summary>
		/// Null for a null or unknown name.
		/// </summary>
		public static FoodInfo GetFood(FoodName name) {
			FoodInfo food;
			if (name == null || !Instance.foodsByName.TryGetValue(name, out food))
				return null;
			return food;
		}

		/// <summary>
		/// Null for None, which has no icon.
		/// </summary>
		public static Sprite GetActionIcon(FoodInfo.RecipeInfo.ActionType action) {
			switch (action) {
				case FoodInfo.RecipeInfo.ActionType.Cut:
					return Instance.cutIcon;
				case FoodInfo.RecipeInfo.ActionType.Fry:
					return Instance.fryIcon;
				case FoodInfo.RecipeInfo.ActionType.Boil:
					return Instance.boilIcon;
				default:
					return null;
			}
		}
	}
}
