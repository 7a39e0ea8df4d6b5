using UnityEngine;

namespace Game.Objects {
	/// <summary>
	/// A cutting board: while a cook with empty hands uses it, it cuts its container's food over the
	/// food's Cut timer and then turns it into the cut food.
	/// </summary>
	public class BoardModule : Module {
		/// <summary>
		/// Returns true while there is something to cut, including the frame that finishes it.
		/// </summary>
		public override bool Use(float time) {
			if (container == null)
				return false;
			Data.FoodInfo cut = Data.FoodCombiner.Combine(container.Foods, Data.FoodInfo.RecipeInfo.ActionType.Cut);
			if (cut == null)
				return false;
			if (container.Use(time, Data.FoodInfo.RecipeInfo.ActionType.Cut)) {
				container.Clear();
				container.Put(Food.Create(cut));
			}
			return true;
		}
	}
}
