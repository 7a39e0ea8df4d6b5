/*
 * Runs cooking for a frying pan or saucepan placed on this station. Each frame Update feeds scaled
 * frame time into the container's Use and shows a progress bar while the food cooks. When cooking
 * finishes it shows a ready icon, then a shrinking warning, and after 10 more scaled seconds it
 * replaces the contents with coal. Interact marks the container as touched, so the next Update
 * works out the action again and checks whether the contents can combine. Start must fetch the bar
 * and the icon before Update uses them.
 */
using UnityEngine;

using Game.UI.Objects;
using Dordevel;

namespace Game.Objects {
	public class CookerModule : Module {
		[SerializeField]
		private float boilTime = 1;
		[SerializeField]
		private Sprite ready = null;
		[SerializeField]
		private Sprite warning = null;

		/// <summary>
		/// Set by Interact and after burning, so the action and the canCombine check are worked out
		/// once per change, not every frame.
		/// </summary>
		private bool containerTouched;
		private bool canCombine;
		private bool foodComplete;
		private Data.FoodInfo.RecipeInfo.ActionType currentAction;

		private ProgressBar progressBar;

		private Icon readyIcon;

		protected override void Start() {
			base.Start();
			progressBar = ProgressBarsController.Get();
			progressBar.Hide();
			readyIcon = IconsController.Get();
			readyIcon.Hide(0);
		}

		void Update() {
			// Without a pan or saucepan holding food nothing cooks, and any visible bar or icon is
			// hidden.
			if (container == null || container.FoodCount < 1 || container.Type != Container.Types.Fryingpan && container.Type != Container.Types.Saucepan) {
				if (progressBar.IsActive)
					progressBar.Hide();
				if (readyIcon.IsActive)
					readyIcon.Hide(0);
				return;
			}

			if (containerTouched) {
				switch (container.Type) {
					case Container.Types.Fryingpan: {
						currentAction = Data.FoodInfo.RecipeInfo.ActionType.Fry;
						break;
					}
					case Container.Types.Saucepan: {
						currentAction = Data.FoodInfo.RecipeInfo.ActionType.Boil;
						break;
					}
					default: {
						currentAction = Data.FoodInfo.RecipeInfo.ActionType.None;
						break;
					}
				}
				canCombine = Data.FoodCombiner.CanCombine(container.Foods, currentAction);

				containerTouched = false;
			}

			if (canCombine) {
				// boilTime scales the cooking speed. Use returns true once every food has reached
				// progress 1, and from then on its FireTimer gathers the scaled delta.
				if (container.Use(Time.deltaTime * boilTime, currentAction)) {
					if (foodComplete) {
						// With boilTime 1, food left on the heat for 10 seconds after it is done
						// turns into a single coal.
						if (container.FireTimer >= 10f) {
							container.Clear();
							container.Put(Food.Create(Data.FoodList.Coal));
							SoundManager.Play("burn");
							if (SoundManager.Vibration)
								Handheld.Vibrate();
							container.RefreshIcons();
							containerTouched = true;
						}
						else if (container.FireTimer >= 5 && !readyIcon.IsActive) {
							// The icon shrinks as the food overcooks. At FireTimer 5 the scale is
							// 2, and at 7.5 it is 2 - 0.39*2.5 = 1.025; each axis is then
							// multiplied by 0.33.
							float scale = 2 - 0.39f * (container.FireTimer - 5);
							readyIcon.Show(warning, container.transform.position, scale * 0.33f, scale * 0.33f, scale * 0.33f);
							SoundManager.Play("warning-beep");
						}
					}
					else {
						// This runs only on the first frame after completion, because foodComplete
						// stays true until cooking is in progress again.
						foodComplete = true;
						readyIcon.Show(ready, container.transform.position, 0.15f * 2, 0.5f * 2, 0.15f * 2);
						SoundManager.Play("boil-done");
						if (SoundManager.Vibration)
							Handheld.Vibrate();
						progressBar.Hide();
					}
				}
				else {
					if (!progressBar.IsActive)
						progressBar.Show(this);
					else
						progressBar.RefreshProgress();

					if (readyIcon.IsActive)
						readyIcon.Hide(0);
					foodComplete = false;
				}
			}
			else {
				if (progressBar.IsActive)
					progressBar.Hide();
			}
		}

		public override Container Interact(Container container) {
			if (this.container == null) {
				// An empty cooker refuses empty hands and containers of type None, and hands them
				// straight back.
				if (container == null || container.Type == Container.Types.None) {
					return container;
				}
			}
			containerTouched = true;
			return base.Interact(container);
		}
	}
}
