/*
 * A food source station. When it holds no container, an interaction spawns a temporary container
 * with one piece of its food and passes it through the base Module hand-off.
 */
using UnityEngine;

namespace Game.Objects {
	public class FoodModule : Module {
		[SerializeField]
		private Data.FoodName foodName;

		private Animator animator;

		public Data.FoodName FoodName { get { return foodName; } }

		public override Container Interact(Container container) {
			Food food = null;
			bool containerHere;

			if (this.container == null) {
				// The spawned food is remembered so we can tell later whether the interaction left
				// the temporary container unchanged.
				this.container = Container.CreateEmpty((string)foodName);
				food = this.container.Foods[0];
				containerHere = false;
			}
			else {
				containerHere = true;
			}
			Container newContainer = base.Interact(container);
			if (this.container != null) {
				// The carried container took nothing from the temporary one. The spawned food and
				// its holder are destroyed, the carried container is set on the station, and the
				// hands are left empty.
				if (this.container.FoodCount == 1 && this.container.Foods[0] == food) {
					// Если мы положили еду на саму себя просто удалить ничего не надо(она с первого раза поставялась и так)
					Destroy(this.container.Foods[0].gameObject);
					Destroy(this.container.gameObject);
					if (container != null) {
						this.container = container;
						this.container.transform.SetParent(containerPosition);
						this.container.transform.localPosition = Vector3.zero;
						this.container.transform.localEulerAngles = Vector3.zero;
						return null;
					}
				}
				else {
					this.container.transform.SetParent(containerPosition);
					this.container.transform.localPosition = Vector3.zero;
					this.container.transform.localEulerAngles = Vector3.zero;
					// The carried container is null or an empty None-type holder, so the player
					// takes the station's container and the station is cleared.
					if (newContainer != null && (newContainer.Type != Container.Types.None || newContainer.FoodCount > 0)) {
						if (this.container.FoodCount > 0) {
							// Both sides still hold food, so they get one more chance to combine.
							this.container.Interact(newContainer);
						}
					}
					else {
						newContainer = this.container;
						this.container = null;
					}
					animator.Play("Food_place");
				}
			}
			else if(!containerHere) {
				animator.Play("Food_place");
			}
			return newContainer;
		}

		protected override void Start() {
			base.Start();
			SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();
			Data.FoodInfo currentFood = Data.FoodList.GetFood(foodName);
			for (int i = 0; i < renderers.Length; i++) {
				renderers[i].sprite = currentFood.SmallIcon;
			}
			animator = GetComponent<Animator>();
		}
	}
}
