using System;
using UnityEngine;

namespace Data {
	/// <summary>
	/// One food of the FoodList. Raw food has a recipe with action None and no ingredients.
	/// Composite dishes have no SmallIcon; their ingredients' icons are shown instead.
	/// </summary>
	[Serializable]
	public class FoodInfo {
		[Serializable]
		public class RecipeInfo {
			public enum ActionType {
				None,
				Cut,
				Fry,
				Boil
			}

			public ActionType Action;
			public FoodName[] Ingredients;
		}

		/// <summary>
		/// How long an action takes on this food. Food without a timer for an action can't be
		/// processed by it.
		/// </summary>
		[Serializable]
		public class TimerInfo {
			public RecipeInfo.ActionType Action;
			public float Time;
		}

		public FoodName Name;
		public GameObject Prefab;
		public Sprite Icon;
		public Sprite SmallIcon;
		public RecipeInfo Recipe;
		public TimerInfo[] Timers;
	}
}
