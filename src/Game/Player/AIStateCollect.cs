/*
 * Gathers the ingredients of Targeting.TargetFood by switching between a Take phase, in which the
 * player walks to a module holding a needed food, and a Put phase, in which they carry it to the
 * module that will use the recipe. The Take and Put setters exclude each other: setting one to a
 * non-null value clears the other and resolves Targeting.Target again. If no module is found, the
 * setter resets its own field to null. DoStateUpdate returns true to leave the state, and
 * ExitWithParam chooses which animator trigger DoStateExit fires.
 */
using Game.Objects;
using Data;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Game.Player
{
	public class AIStateCollect : AIState 
	{
		/// <summary>
		/// Looks for the food loose in a holder (not in a pan) or in a finished container that
		/// combines into it, so Think and Collect agree on what counts as takeable.
		/// </summary>
		public static Module GetModuleForTake (PlayerTargetingAI targeting, FoodName food, out Transform usePoint)
		{
			return targeting.GetModule(food, out usePoint, null, afterCombine: true, containerType: Container.Types.None);
		}

		/// <summary>
		/// Backing field for Take; a null value means the state is not currently taking anything.
		/// </summary>
		FoodName take;
		private FoodName Take
		{
			get { return take; }
			set
			{
				take = value;
				if (take == null) return;
				Put = null;
				Transform usePoint;
				Targeting.Target = GetModuleForTake(Targeting, take, out usePoint);
				if (Targeting.Target)
				{
					Targeting.TargetPlace = usePoint;
					Log("Take {0}", take);
				}
				else
				{
					take = null;
					Log("Cannot Take");
				}
			}
		}

		FoodName put;
		private FoodName Put
		{
			get { return put; }
			set
			{
				put = value;
				if (put == null) return;
				Take = null;
				Transform usePoint = null;
				Module module = Targeting.GetModule(Targeting.TargetFood.Recipe, out usePoint, sutable: true);
				// The current target is kept unless the resolved module differs from it, or the
				// player could interact before and still can.
				if (Targeting.Target != module || (WasPlayerCanInteract && Targeting.Player.CanInteract))
				{
					Targeting.Target = module;
				}
				if (Targeting.Target)
				{
					Targeting.TargetPlace = usePoint;
					Log("Put {0}", Put);
				}
				else
				{
					put = null;
					Log("Cannot Put");
				}
			}
		}

		/// <summary>
		/// Trigger fired on exit. DoStateEnter sets it to ParamCook, so a plain true return leads
		/// to cooking.
		/// </summary>
		private int exitParam;

		public override void DoStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			exitParam = ParamCook;
			Targeting.Target = null;
			Targeting.TargetPlace = null;
			Take = Put = null;
		}

		public override bool DoStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			if (Targeting.TargetFood == null)
			{
				Log("Error: No target food");
				return true;
			}

			Transform usePlace;
			Module module = Targeting.GetModule(Targeting.TargetFood.Recipe, out usePlace, sutable: true);

			if (Put != null)
			{
				bool canUseFreeHands = (module == null) || (module.Container == null) || (module.Container.FoodCount == 0);
				// The target container already holds food, the player holds food too, and the two
				// cannot combine, so the player must first empty their hands.
				if (!canUseFreeHands && !Targeting.PlayerContainerEmpty && !FoodCombiner.CanCombine(module.Container.Foods, Targeting.Player.Container.Foods, Targeting.TargetFood.Recipe.Action))
				{
					return ExitWithParam(ParamFreeHands);
				}

				// The drop has happened once the target container holds the food and the player's
				// hands no longer do.
				bool enoughFoodForTarget = (module) && (module.Container) && (module.Container.Contain(Put))
					&& ((Targeting.Player.Container == null) || (!Targeting.Player.Container.Contain(Put)));
				if (enoughFoodForTarget)
				{
					Put = null; // drop food
					return ExitWithParam(ParamCook);
				}
				else
				{
					// Reassigning Put runs its setter again, so the target follows the module each
					// frame; if no module is left, Put becomes null.
					Put = Put;
					if (Put == null) 
					{
						return ExitWithParam(ParamFreeHands);
					}
				}
			}
			else if (Take != null)
			{
				bool playerHaveNeededFood = (Targeting.Player.Container != null) && Targeting.Player.Container.Contain(Take);
				if (playerHaveNeededFood)
				{
					Targeting.Target = null;
					// The target is cleared and modules are re-sorted before Put resolves its
					// destination.
					Targeting.ModulesSort();
					Put = Take;
					if (Put == null)
					{
						return ExitWithParam(ParamFreeHands);
					}
				}
				else
				{
					Take = Take;
					if (Take == null) return true;
				}
			}
			else
			{
				if (Targeting.TargetIngredients.Length > 0)
				{
					Log("Taking ingredients");
					foreach (KeyValuePair<FoodName, int> kv in Targeting.IngredientsCount)
					{
						// A food is still needed while the container holds fewer than the recipe
						// asks for. For example, with 2 required and 1 present, 1 < 2, so that
						// food becomes Take.
						bool needIt = (module == null) || (module.Container == null) || (module.Container.Count(kv.Key) < kv.Value);
						// If Take resolved, set is false and the state continues; if it failed,
						// the state exits through ParamThink.
						if (needIt) { Take = kv.Key; return ExitWithParam(ParamThink, Take == null); }
					}
					Log("Everything collected");
					return true;
				}
				else
				{
					// A recipe with no ingredients is done once the module holds the target food
					// itself; otherwise that food is taken directly.
					if (module && module.Container && module.Container.Contain(Targeting.TargetFood.Name))
					{
						Log("Everything collected");
						return true;
					}
					Log("No ingredients, taking {0}", Targeting.TargetFood.Name);
					Take = Targeting.TargetFood.Name;
					return ExitWithParam(ParamThink, Take == null);
				}
			}

        	return false;
		}

		bool ExitWithParam(int newExitParam, bool set = true)
		{
			// When set is false, exitParam is left alone and false is returned, so the caller
			// stays in this state.
			if (set) exitParam = newExitParam;
			return set;
		}

		protected override void DoStateExit ()
		{
			Animator.SetTrigger(exitParam);
		}
		
	}
}
