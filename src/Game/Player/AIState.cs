/*
 * Base class for the AI player's animator states. On entry it caches the Animator and
 * PlayerTargetingAI, sorts the modules, and calls DoStateEnter and then DoStateUpdate. While
 * DoStateUpdate returns false it is polled every frame. Once it returns true, an exit time
 * Duration seconds ahead is set, and DoStateExit runs once that time has passed. A state that has
 * not finished within maxStateTime seconds fires the Think trigger instead.
 */
using UnityEngine;

using Game.Objects;
using Data;
using Default.Utils;

namespace Game.Player {
	public abstract class AIState : StateMachineBehaviour {
		protected abstract void DoStateExit();

		private const bool verbose = true;
		private const float maxStateTime = 12;

		protected readonly int ParamCook = Animator.StringToHash("Cook");
		protected readonly int ParamCollect = Animator.StringToHash("Collect");
		protected readonly int ParamFreeTarget = Animator.StringToHash("FreeTarget");
		protected readonly int ParamFreeHands = Animator.StringToHash("FreeHands");
		protected readonly int ParamDeliver = Animator.StringToHash("Deliver");
		protected readonly int ParamGarbage = Animator.StringToHash("Garbage");
		protected readonly int ParamThink = Animator.StringToHash("Think");
		protected readonly int ParamIdle = Animator.StringToHash("Idle");

		[SerializeField]
		private bool randomizeDuration = false;
		[SerializeField][Range(.1f, 10)]
		private float duration = 1f;

		/// <summary>
		/// Set to float.MaxValue after exiting, so DoStateExit runs only once until CanExit is set
		/// to true again.
		/// </summary>
		private float exitTime;	// Время выхода
		private float forceExitTime;	// Время принудительного выхода
		private bool canExit = true;	// Проверка, можно ли уже выйти (для работы DoStateUpdate)

		/// <summary>
		/// When randomized, Duration gives a random fraction of duration, newly drawn on each read.
		/// </summary>
		protected float Duration { get { return randomizeDuration ? Random.value * duration : duration; } }
		/// <summary>
		/// This is refreshed after DoStateUpdate, so during the update it still holds the previous
		/// frame's value.
		/// </summary>
		protected bool WasPlayerCanInteract { get; private set; }
		protected bool CanExit {
			get { return canExit; }
			set {
				canExit = value;
				// Each assignment of true pushes the exit time Duration seconds further ahead.
				if (canExit) {
					UpdateExitTime();
					Log("Exiting...");
				}
			}
		}
		protected Animator Animator { get; private set; }
		protected PlayerTargetingAI Targeting { get; private set; }

		protected void UpdateExitTime() {
			exitTime = Time.timeSinceLevelLoad + Duration;
		}

		public virtual void DoStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

		}

		public sealed override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			Log("Enter");
			// The 12-second limit counts from entry. It is checked only while the state has not
			// yet allowed exit.
			forceExitTime = Time.timeSinceLevelLoad + maxStateTime;
			Animator = animator;
			Targeting = animator.GetComponent<PlayerTargetingAI>();
			Targeting.ModulesSort();
			WasPlayerCanInteract = Targeting.Player.CanInteract;
			DoStateEnter(animator, stateInfo, layerIndex);
			CanExit = DoStateUpdate(animator, stateInfo, layerIndex);
		}

		public virtual bool DoStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			return true;
		}

		public sealed override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			if (CanExit)
			{
				if (exitTime < Time.timeSinceLevelLoad)
				{
					Log("Exited");
					exitTime = float.MaxValue;
					DoStateExit();
				}
			}
			else
			{
				if (Time.timeSinceLevelLoad > forceExitTime)
				{
					ForceStateExit();
				}
				else
				{
					CanExit = DoStateUpdate(animator, stateInfo, layerIndex);
				}
			}
			WasPlayerCanInteract = Targeting.Player.CanInteract;
		}

		private void ForceStateExit() {
			Log("Force exited");
			// The 12-second timeout sends the AI back to the thinking state.
			Animator.SetTrigger(ParamThink);	// Принудительный переход на стэйт ожидания
		}

		protected void Log(string format, params object[] objs) {
			Debug.LogFormat(GetType() + ": " + format, objs);
		}
	}
}
