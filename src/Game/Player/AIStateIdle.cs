/*
 * An idle state that fires the serialized finishTrigger on exit.
 */
using Game.Objects;
using Data;
using UnityEngine;

namespace Game.Player
{
	public class AIStateIdle : AIState
	{
		[SerializeField]
		private string finishTrigger;

		protected override void DoStateExit ()
		{
			Animator.SetTrigger(finishTrigger);
		}
	}
}
