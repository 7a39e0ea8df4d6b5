using System.Collections.Generic;

using Game.Objects;

namespace Data {
	/// <summary>
	/// Recipe rules over lists of foods. Foods can combine by an action while their names are a
	/// sub-multiset of the ingredients of some recipe with that action (a pan with one of three
	/// onions may cook and take the next); with action None a single finished no-action dish can
	/// also combine (a plate takes a finished salad). Combine needs exactly a recipe's ingredients.
	/// </summary>
	public static class FoodCombiner {
		public static bool CanCombine(List<Food> foods, FoodInfo.RecipeInfo.ActionType action) {
			return CanCombine(GetNames(foods, null, null), action);
		}

		public static bool CanCombine(List<Food> foods, List<Food> otherFoods, FoodInfo.RecipeInfo.ActionType action) {
			return CanCombine(GetNames(foods, otherFoods, null), action);
		}

		public static bool CanCombine(List<Food> foods, Food food, FoodInfo.RecipeInfo.ActionType action) {
			return CanCombine(foods, food.FoodInfo, action);
		}

		public static bool CanCombine(List<Food> foods, FoodInfo food, FoodInfo.RecipeInfo.ActionType action = FoodInfo.RecipeInfo.ActionType.None) {
			return CanCombine(GetNames(foods, null, food), action);
		}

		public static FoodInfo Combine(List<Food> foods, FoodInfo.RecipeInfo.ActionType action) {
			return Combine(GetNames(foods, null, null), action);
		}

		public static FoodInfo Combine(List<Food> foods, List<Food> otherFoods, FoodInfo.RecipeInfo.ActionType action) {
			return Combine(GetNames(foods, otherFoods, null), action);
		}

		public static FoodInfo Combine(List<Food> foods, FoodInfo food, FoodInfo.RecipeInfo.ActionType action) {
			return Combine(GetNames(foods, null, food), action);
		}

		private static bool CanCombine(List<FoodName> names, FoodInfo.RecipeInfo.ActionType action) {
			FoodInfo[] all = FoodList.Foods;
			for (int i = 0; i < all.Length; i++) {
				if (HasRecipe(all[i], action) && IsSubset(names, all[i].Recipe.Ingredients))
					return true;
			}
			// One finished no-action dish (a salad, a burger) may go onto a plate
			return action == FoodInfo.RecipeInfo.ActionType.None && names.Count == 1 && HasRecipe(FoodList.GetFood(names[0]), action);
		}

		private static FoodInfo Combine(List<FoodName> names, FoodInfo.RecipeInfo.ActionType action) {
			FoodInfo[] all = FoodList.Foods;
			for (int i = 0; i < all.Length; i++) {
				if (HasRecipe(all[i], action) && all[i].Recipe.Ingredients.Length == names.Count && IsSubset(names, all[i].Recipe.Ingredients))
					return all[i];
			}
			return null;
		}

		/// <summary>
		/// Raw food's recipe (no ingredients) never counts.
		/// </summary>
		private static bool HasRecipe(FoodInfo food, FoodInfo.RecipeInfo.ActionType action) {
			return food != null && food.Recipe != null && food.Recipe.Action == action && food.Recipe.Ingredients != null && food.Recipe.Ingredients.Length > 0;
		}

		private static bool IsSubset(List<FoodName> names, FoodName[] ingredients) {
			List<FoodName> rest = new List<FoodName>(ingredients);
			for (int i = 0; i < names.Count; i++) {
				if (!rest.Remove(names[i]))
					return false;
			}
			return true;
		}

		private static List<FoodName> GetNames(List<Food> foods, List<Food> otherFoods, FoodInfo food) {
			List<FoodName> names = new List<FoodName>();
			for (int i = 0; i < foods.Count; i++) {
				names.Add(foods[i].FoodInfo.Name);
			}
			if (otherFoods != null) {
				for (int i = 0; i < otherFoods.Count; i++) {
					names.Add(otherFoods[i].FoodInfo.Name);
				}
			}
			if (food != null)
				names.Add(food.Name);
			return names;
		}
	}
}
