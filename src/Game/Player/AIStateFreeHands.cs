using Game.Objects;
using Data;
using UnityEngine;

namespace Game.Player
{
	/// <summary>
	/// Free-hands state: puts down the held container on any module except a food place.
	/// </summary>
	public class AIStateFreeHands : AIState 
	{
		public override void DoStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Targeting.Target = null;
			Targeting.TargetPlace = null;
		}

		public override bool DoStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			if (Targeting.Player.Container == null) return true;

			Transform usePlace;
			Module.Types type = ((Targeting.Player.Container.Type == Container.Types.Fryingpan) || (Targeting.Player.Container.Type == Container.Types.Saucepan))
				? Module.Types.Cooker : Module.Types.None;
			// Looks for a module without a container, not a food place: the nearest plain one,
			// then the first of any type. The computed cooker type is not passed to these searches.
			Targeting.Target = Targeting.GetModule(Module.Types.None, out usePlace, withoutContainer: true, ignoreModuleType: Module.Types.FoodPlace)
				?? Targeting.GetModule(out usePlace, withoutContainer: true, ignoreModuleType: Module.Types.FoodPlace)
				?? Targeting.GetModule(Module.Types.None, out usePlace, withoutContainer: true, ignoreModuleType: Module.Types.FoodPlace)
				?? Targeting.GetModule(out usePlace, withoutContainer: true, ignoreModuleType: Module.Types.FoodPlace);
			if (Targeting.Target) Targeting.TargetPlace = usePlace;
			return false;
		}

		protected override void DoStateExit ()
		{
			Animator.SetTrigger(ParamThink);
		}
	}
}
