/*
 * Clears a module's contents so that a recipe can use it. handsUsed becomes true once the player
 * has picked something up. If their hands are then empty again, the target is cleared, and the
 * next update ends the state. An empty pan in the player's hands goes back to a cooker. Food goes
 * to a food place if it is in a pan, and to a plain module otherwise. Every exit fires ParamThink.
 */
using Game.Objects;
using Data;
using UnityEngine;

namespace Game.Player
{
	public class AIStateFreeTarget : AIState 
	{
		bool handsUsed;

		public override void DoStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			handsUsed = false;
		}

		public override bool DoStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			if (Targeting.Target == null)
			{
				Log("No target");
				return true;
			}

			bool targetContainerIsEmpty = (Targeting.Target.Container == null) || (Targeting.Target.Container.FoodCount == 0);
			if (Targeting.PlayerContainerEmpty)
			{
				if (Targeting.Player.Container)
				{
					switch (Targeting.Player.Container.Type)
					{
					case Container.Types.Fryingpan:
					case Container.Types.Saucepan:
						Transform usePlace;
						Targeting.Target = Targeting.GetModule(Module.Types.Cooker, out usePlace);
						if (Targeting.Target) Targeting.TargetPlace = usePlace;
						else
						{
							Log("Cannot return {0}", Targeting.Player.Container.Type);
							return true;
						}
						break;
					default:
						Log("Unknown container '{0}' to return it back", Targeting.Player.Container.Type);
						return true;
					}
				}
				else
				{
					// Before anything is picked up, the target is kept so the player walks to it.
					Targeting.Target = handsUsed ? null : Targeting.Target;
				}
			}
			else
			{
				handsUsed = true;
				Module.Types type = ((Targeting.Player.Container.Type == Container.Types.Fryingpan) || (Targeting.Player.Container.Type == Container.Types.Saucepan))
					? Module.Types.FoodPlace : Module.Types.None;
				Transform usePlace;
				Targeting.Target = Targeting.GetModule(type, out usePlace, true, false, false);
				if (Targeting.Target) Targeting.TargetPlace = usePlace;
				else
				{
					Log("No place to free food");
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
