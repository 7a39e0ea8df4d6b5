/*
 * Chooses the AI's next state once on entry by setting exitTrigger, TargetFood and sometimes
 * Target; DoStateExit fires the trigger. Holding a container always leads to FreeHands. Otherwise
 * orders are checked in turn: a ready dish leads to Deliver, garbage with a reachable trash leads
 * to Garbage, and otherwise the recipe tree is searched breadth-first for a food that can be
 * cooked now. The first order that yields a decision returns; if none does, the state ends with
 * Idle.
 */
using Game.Objects;
using Data;
using UnityEngine;
using System.Collections.Generic;

namespace Game.Player
{
	public class AIStateThink : AIState
	{
		[SerializeField]
		private FoodName garbageFood;

		private int exitTrigger;

		public override void DoStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			if (Targeting.Player.Container)
			{
				Log("Player has container, drop");
				exitTrigger = ParamFreeHands;
				return;
			}

			exitTrigger = ParamIdle;
			// A missing order list counts as zero orders, which leaves exitTrigger at ParamIdle.
			int ordersCount = (Targeting.Game.Orders != null) ? Targeting.Game.Orders.Count : 0;
			for (int order = 0; order < ordersCount; order++)
			{
				// 1. For quests
				Transform usePoint;
				FoodInfo food = Targeting.Game.Orders[order].Food;
				if ((food == null) || (food.Recipe == null)) continue;
				Module module = Targeting.GetModule(food.Name, out usePoint, afterCombine: true);
				if (module)
				{
					// A dish in a plate module needs a tray, unless the module is not commonly
					// reachable.
					if ((module.Container.Type != Container.Types.Plate) || Targeting.GetModule(Module.Types.Tray, out usePoint)
						|| (!Targeting.IsCommonReachableModule(module)))
					{
						Targeting.TargetFood = food;

						Log("Can be delivered: {0}", Targeting.TargetFood.Name);
						exitTrigger = ParamDeliver;
						return; // can be delivered
					}
				}

				// 2. Check for garbage
				module = Targeting.GetModule(garbageFood, out usePoint);
				if (module && Targeting.GetModule(Module.Types.Trash, out usePoint))
				{
					Targeting.TargetFood = null;
					Log("Garbage in {0}", module);
					exitTrigger = ParamGarbage;
					return;
				}

				// Find solution
				List<FoodName> completed = new List<FoodName>();
				Queue<FoodInfo> calculate = new Queue<FoodInfo>();
				calculate.Enqueue(food);
				while (calculate.Count > 0)
				{
					// The dequeued food becomes TargetFood before its TargetIngredients are read.
					Targeting.TargetFood = calculate.Dequeue();

					// Enqueue ingredients
					bool cooked = true;
					for (int i = 0; i < Targeting.TargetIngredients.Length; i++)
					{
						FoodName ingredient = Targeting.TargetIngredients[i];
						module = AIStateCollect.GetModuleForTake(Targeting, ingredient, out usePoint);
						if (module == null)
						{
							Log("{0} require {1}", Targeting.TargetFood.Name, ingredient);
							// For example, if A needs B, and B is not takeable but its own
							// ingredient C is, then B is enqueued, B is completed, and A is not.
							calculate.Enqueue(FoodList.GetFood(ingredient));
							cooked = false;
						}
					}
					if (cooked) // all ingredients are complete, check target food for cooking
					{
						Log("{0} is complete", Targeting.TargetFood.Name);
						completed.Add(Targeting.TargetFood.Name);
					}
				}

				// Select food from completed with module
				Targeting.TargetFood = null;
				// Completed foods are checked in breadth-first order, so shallower foods come
				// first; the first one whose recipe module is available becomes the target.
				for (int i = 0; i < completed.Count; i++)
				{
					FoodInfo find = FoodList.GetFood(completed[i]);
					if (find == null) continue;
					module = Targeting.GetModule(find.Recipe, out usePoint);
					if (module == null) continue;
					Targeting.TargetFood = find;
					break;
				}
				if (Targeting.TargetFood == null)
				{
					// No free modules for completed food; find cleanup
					for (int i = 0; i < completed.Count; i++)
					{
						FoodInfo find = FoodList.GetFood(completed[i]);
						if (find == null) continue;
						// Completed foods whose recipe module is busy: free up a suitable one
						// instead.
						module = Targeting.GetModule(find.Recipe, out usePoint, sutable: true);
						if (module == null) continue;
						Log("Need cleanup {0}", module);
						Targeting.Target = module;
						Targeting.TargetPlace = usePoint;
						exitTrigger = ParamFreeTarget;
						return; // free target
					}
					// No module is available for this order, so the next order is tried, with Idle
					// as the fallback.
					exitTrigger = ParamIdle;
				}
				else
				{
					// The order itself was chosen, and its recipe has no action, so it only needs
					// delivering.
					if (ReferenceEquals(Targeting.TargetFood, food) && (Targeting.TargetFood.Recipe.Action == FoodInfo.RecipeInfo.ActionType.None))
					{
						exitTrigger = ParamDeliver;
						return; // prepared food; go deliver it
					}
					Container container = Targeting.RecipeContainer;
					// A recipe assembled on a plate is handled by Deliver; any other recipe is
					// handled by Collect.
					exitTrigger = ((container) && (container.Type == Container.Types.Plate)) ? ParamDeliver : ParamCollect;
					return; // found food
				}
			} // for orders
		} // DoStateEnter

		protected override void DoStateExit ()
		{
			Animator.SetTrigger(exitTrigger);
		}
	}
}
