/*
 * Removes garbageFood from the kitchen. With empty hands, the player goes to a module holding
 * garbage. Holding garbage, they go to the trash. Holding a container with no garbage, they put it
 * back. A true return, issued when no such module exists, ends the state and fires ParamThink.
 */
using Game.Objects;
using Data;
using UnityEngine;

namespace Game.Player
{
	public class AIStateGarbage : AIState 
	{
		/// <summary>
		/// The food treated as garbage, set on the serialized asset.
		/// </summary>
		[SerializeField]
		private FoodName garbageFood;

		public override void DoStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public override bool DoStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Transform usePlace;

			if (Targeting.Player.Container)
			{
				if (Targeting.Player.Container.Contain(garbageFood))
				{
					Targeting.Target = Targeting.GetModule(Module.Types.Trash, out usePlace);
					if (Targeting.Target)
					{
						Targeting.TargetPlace = usePlace;
					}
					else
					{
						Log("Trash is not available");
						return true;
					}
				}
				else
				{
					// remove back
					Module.Types type = ((Targeting.Player.Container.Type == Container.Types.Fryingpan) || (Targeting.Player.Container.Type == Container.Types.Saucepan))
						? Module.Types.Cooker : Module.Types.None;
					// Pans go back to a free cooker; other containers go to any module without a
					// container.
					Targeting.Target = Targeting.GetModule(type, out usePlace, withoutContainer: true);
					if (Targeting.Target)
					{
						Targeting.TargetPlace = usePlace;
					}
					else
					{
						Log("Cannot place container back");
						return true;
					}
				}
			}
			else
			{
				// With empty hands, garbage is searched for on every module.
				Targeting.Target = Targeting.GetModule(garbageFood, out usePlace);
				if (Targeting.Target)
				{
					Targeting.TargetPlace = usePlace;
				}
				else
				{
					Log("No garbage");
					return true;
				}
			}
			return false;
		}

		protected override void DoStateExit ()
		{
			Animator.SetTrigger(ParamThink);
		}
	}
}
