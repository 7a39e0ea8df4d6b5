/*
 * Keeps the AI at the module that cooks TargetFood until the food is ready or gone. With no
 * target, the update picks the recipe's module. With a target, it combines the container's foods
 * using the recipe action and compares the result's name with TargetFood. Returning true ends the
 * state, and every exit fires ParamThink.
 */
using Game.Objects;
using Data;
using UnityEngine;

namespace Game.Player
{
	public class AIStateCook : AIState 
	{
	   	public override bool DoStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			if (Targeting.TargetFood == null)
			{
				Log("No target food");
				return true;
			}

			if (Targeting.Target)
			{
				if (WasPlayerCanInteract && !Targeting.Player.CanInteract)
				{
					Log("Target is lost");
					// Reassigning the current target runs the Target setter again after the player
					// loses the ability to interact.
					Targeting.Target = Targeting.Target;
				}

				Container container = Targeting.Target.Container;
				if ((container) && (container.FoodCount > 0))
				{
					FoodInfo compare = FoodCombiner.Combine(container.Foods, Targeting.TargetFood.Recipe.Action);
					// Progress of 1 or more counts as cooked; at 0.5 the food is still cooking.
					bool isCooked = (container.Progress >= 1);
					bool haveSameResult = (compare != null) && (compare.Name.Equals(Targeting.TargetFood.Name));

					bool isCookerContainer = (container.Type == Container.Types.Fryingpan || container.Type == Container.Types.Saucepan);
					if (haveSameResult)
					{
						if (isCooked)
						{
							Log("Foods can be combined into target food");
							if (isCookerContainer)
							{
								Log("It's cooker container, taking away");
								Targeting.Target = Targeting.Target; // cannot stand, need to take away
							}
							return true;
						}
						else
						{
							// An uncooked pan resting on a non-cooker module has to be carried to
							// a cooker.
							if (isCookerContainer && Targeting.Target.Type != Module.Types.Cooker)
							{
								Log("Container is not on cooker module, take");
								Targeting.Target = Targeting.Target; // cannot stand, need to take away
							}
						}
					}
					else
					{
						Log("Target container is not complete");
						return true;
					}
				}
				else
				{
					// With an empty or missing target container, the food may already be in the
					// player's hands; if it combines into the target, the target is cleared and
					// the state continues.
					if (!Targeting.PlayerContainerEmpty)
					{
						FoodInfo finalResult = FoodCombiner.Combine(Targeting.Player.Container.Foods, Targeting.TargetFood.Recipe.Action);
						if ((finalResult != null) && finalResult.Name.Equals(Targeting.TargetFood.Name))
						{
							Log("Food for target is in my hands");
							Targeting.Target = null; // stand near
							return false;
						}
					}

					Log("Food is lost");
					return true; // choose other food to cook
				}
			}
			else
			{
				// no target, stand near module to cook
				Transform usePlace;
				Targeting.Target = Targeting.GetModule(Targeting.TargetFood.Recipe, out usePlace);
				if (Targeting.Target) Targeting.TargetPlace = usePlace;
			}
	        return false;
	    }

		protected override void DoStateExit ()
		{
			Animator.SetTrigger(ParamThink);
		}
	}
}
