/*
 * Accepts only a plate holding exactly one food: it reports that food through OnFoodPlaced,
 * destroys the plate and frees the hands. Anything else is handed back.
 */
using System;
using UnityEngine;

using Game.UI.Objects;

namespace Game.Objects {
	public class TrayModule : Module {
		public Action<Data.FoodInfo> OnFoodPlaced;

		public override Container Interact(Container container) {
			if (container != null && container.Type == Container.Types.Plate && container.FoodCount == 1) {
				Food food = container.Foods[0];
				if(OnFoodPlaced != null) {
					OnFoodPlaced(food.FoodInfo);
				}
				Destroy(container.gameObject);
				return null;
			}
			return container;
		}
	}
}
