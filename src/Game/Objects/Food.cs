/*
 * Holds one ingredient: its FoodInfo, a progress value capped at 1, and a time for each action,
 * copied from FoodInfo.Timers. Create instantiates the info's prefab and fills the timers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Objects {
	public class Food : MonoBehaviour {
		private Data.FoodInfo foodInfo;

		private float progress;
		private Dictionary<Data.FoodInfo.RecipeInfo.ActionType, float> timers;

		public Data.FoodInfo FoodInfo { get { return foodInfo; } }
		public float Progress { get { return progress; } }

		public Food(string name) {
			foodInfo = Data.FoodList.GetFood(name);
			progress = 0;
			FillTimers();
		}

		public Food(Data.FoodInfo foodInfo) {
			this.foodInfo = foodInfo;
			progress = 0;
			FillTimers();
		}

		public static Food Create(string name) {
			return Create(Data.FoodList.GetFood(name));
		}

		public static Food Create(Data.FoodInfo foodInfo) {
			if (foodInfo == null)
				return null;
			Food food = Instantiate(foodInfo.Prefab).GetComponent<Food>();
			food.foodInfo = foodInfo;
			food.FillTimers();
			return food;
		}

		private void FillTimers() {
			if (foodInfo == null)
				return;
			timers = new Dictionary<Data.FoodInfo.RecipeInfo.ActionType, float>();
			if (foodInfo.Timers != null) {
				for (int i = 0; i < foodInfo.Timers.Length; i++) {
					// Dictionary.Add throws if Timers lists the same action twice.
					timers.Add(foodInfo.Timers[i].Action, foodInfo.Timers[i].Time);
				}
			}
		}

		public bool Use(float delta, Data.FoodInfo.RecipeInfo.ActionType action) {
			if (!timers.ContainsKey(action))
				return false;

			// With a timer of 4 and a delta of 1, progress rises by 0.25 per call. An action with
			// no timer leaves progress unchanged.
			progress += delta / timers[action];
			if (progress >= 1) {
				progress = 1;
				return true;
			}
			return false;
		}
	}
}
