/*
 * Brings a finished order to a tray. It inherits from the free-hands state, whose update handles
 * containers that are not plates. DoStateEnter records whether the food can still be gathered onto
 * a plate: either a module already holds it, or no ingredient is missing. With a plate holding the
 * target food, the player heads for a tray. With a plate lacking it, they head for the finished
 * food or an ingredient that combines onto the plate. With empty hands, they head for a plate. On
 * exit the target is cleared and ParamThink is fired.
 */
using Game.Objects;
using Data;
using UnityEngine;

namespace Game.Player
{
	public class AIStateDeliver : AIStateFreeHands 
	{
		bool foodCanBeCollectedToDeliver = true;

		public override void DoStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Targeting.Target = null;
			Targeting.TargetPlace = null;
			Transform usePoint;
			Module module = Targeting.GetModule(Targeting.TargetFood.Name, out usePoint, afterCombine: true);
			foodCanBeCollectedToDeliver = (module) || (Targeting.MissingIngredient == null);
		}

		public override bool DoStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			if (Targeting.TargetFood == null)
			{
				Log("No target food");
				return true; // exit
			}

			Container container = Targeting.Player.Container;
			Transform usePlace;
			if (container)
			{

				switch (container.Type)
				{
				case Container.Types.Plate:
					// Only the first food on the plate is checked, and the names are compared by
					// reference.
					bool haveReadyFood = (container.FoodCount > 0) && ReferenceEquals(container.Foods[0].FoodInfo.Name, Targeting.TargetFood.Name);
					if (haveReadyFood)
					{
						foodCanBeCollectedToDeliver = false;
						Targeting.Target = Targeting.GetModule(Module.Types.Tray, out usePlace);
						if (Targeting.Target)
						{
							Targeting.TargetPlace = usePlace;
						}
						else
						{
							Log("Cannot deliver: no {0}", Module.Types.Tray);
						}
					}
					else
					{
						Targeting.Target = Targeting.GetModule(Targeting.TargetFood.Name, out usePlace, afterCombine: true);
						// The loop stops at the first ingredient whose module lookup returns a
						// target.
						for (int i = 0; (Targeting.Target == null) && (i < Targeting.TargetIngredients.Length); i++)
						{
							FoodInfo food = FoodList.GetFood(Targeting.TargetIngredients[i]);
							if ((food != null) && FoodCombiner.CanCombine(container.Foods, food))
							{
								Targeting.Target = Targeting.GetModule(Targeting.TargetIngredients[i], out usePlace, afterCombine: true);
							}
						}

						if (Targeting.Target)
						{
							Targeting.TargetPlace = usePlace;
						} 
						else
						{
							Log("Cannot deliver: {0} not complete", Targeting.TargetFood.Name);
						}
					}
					break;
				default:
					foodCanBeCollectedToDeliver = false;
					// Non-plate containers are left to the base update, whose result is ignored,
					// so the state continues.
					base.DoStateUpdate(animator, stateInfo, layerIndex);
					return false;
				}

				if (Targeting.Target == null)
				{
					// With nothing to deliver to, the player is sent to any plain module and the
					// state ends.
					Targeting.Target = Targeting.GetModule(Module.Types.None, out usePlace);
					if (Targeting.Target)
					{
						Targeting.TargetPlace = usePlace;
					}
					return true; // finish waiting for servering
				}
			}
			else if (foodCanBeCollectedToDeliver)
			{
				// Prefers a plate module that already holds the target food, and otherwise takes
				// any plate module.
				Targeting.Target = Targeting.GetModule(Targeting.TargetFood.Name, out usePlace, containerType: Container.Types.Plate) 
					?? Targeting.GetModule(out usePlace, containerType: Container.Types.Plate);
				if (Targeting.Target)
				{
					Targeting.TargetPlace = usePlace;
				}
				else
				{
					Log("Have module with {0}, but have not Plates", Targeting.TargetFood.Name);
					return true; // wait for plate
				}
			}
			else
			{
				Log("No module with {0}", Targeting.TargetFood.Name);
				return true;
			}

			return false;
		}

		protected override void DoStateExit ()
		{
			Targeting.Target = null;
			Targeting.TargetPlace = null;
			Animator.SetTrigger(ParamThink);
		}
	}
}
