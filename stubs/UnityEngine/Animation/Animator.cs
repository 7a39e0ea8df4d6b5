// Stand-in for UnityEngine.Animator: no clips or blending; it runs the StateMachineBehaviours of its
// controller asset's states. It enters the first state on its first update, calls OnStateUpdate on the
// current state's behaviours each later update, and on the update after SetTrigger(name or hash) or
// Play(name) moves to the state of that name (OnStateExit of the old, OnStateEnter of the new).
// Updated once a frame after the coroutines, only while its GameObject is active and it is enabled.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		// Serialized as "runtimeAnimatorController": {"asset": "AI/Bot"}.
		public RuntimeAnimatorController runtimeAnimatorController;

		/// <summary>
		/// Playback speed; kept (there are no clips to play faster).
		/// </summary>
		public float speed { get; set; } = 1f;

		public AnimatorUpdateMode updateMode { get; set; }

		private static readonly List<Animator> animators = new List<Animator>();

		private sealed class RunningState
		{
			public string name;
			public int hash;
			public List<StateMachineBehaviour> behaviours;
		}

		private RuntimeAnimatorController builtFor;
		private List<RunningState> states;
		private RunningState current;
		private string currentName;
		private bool started;

		// The state asked for by the latest SetTrigger or Play, taken at the next update.
		private bool hasPending;
		private int pendingHash;

		private void Awake()
		{
			FrameHooks.Ensure();
			if (!animators.Contains(this))
				animators.Add(this);
		}

		private void OnDestroy()
		{
			animators.Remove(this);
		}

		/// <summary>
		/// A stable hash of the name (CRC-32), as used by SetTrigger(int).
		/// </summary>
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return unchecked((int)~crc);
		}

		/// <summary>
		/// At the next update, moves to the state of that name (a name that is no state does nothing).
		/// </summary>
		public void SetTrigger(string name)
		{
			hasPending = true;
			pendingHash = StringToHash(name);
		}

		public void SetTrigger(int id)
		{
			hasPending = true;
			pendingHash = id;
		}

		/// <summary>
		/// Enters that state at the next update; without such a state (or controller) only records the name.
		/// </summary>
		public void Play(string stateName)
		{
			EnsureStates();
			if (Find(StringToHash(stateName)) == null)
			{
				currentName = stateName;
				return;
			}
			SetTrigger(stateName);
		}

		/// <summary>
		/// Parameters (SetBool, SetFloat) are not kept: there are no transitions or clips they could drive.
		/// </summary>
		public void SetBool(string name, bool value)
		{
		}

		public void SetFloat(string name, float value)
		{
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(currentName);
		}

		/// <summary>
		/// The current state's name (null before the first), for the host's show; not a Unity member.
		/// </summary>
		public string CurrentStateName
		{
			get { return currentName; }
		}

		/// <summary>
		/// Called by FrameHooks once a frame: every live, active and enabled Animator, in creation order.
		/// </summary>
		internal static void UpdateAll()
		{
			foreach (Animator animator in animators.ToArray())
			{
				if (animator == null)
				{
					animators.Remove(animator);
					continue;
				}
				if (!animator.isActiveAndEnabled)
					continue;
				// As in Unity, a behaviour's exception is logged and the other Animators still run.
				try
				{
					animator.Tick();
				}
				catch (Exception e)
				{
					Engine.Report(e);
				}
			}
		}

		internal static void ResetAll()
		{
			animators.Clear();
		}

		private void Tick()
		{
			EnsureStates();
			if (!started)
			{
				started = true;
				RunningState first = states.Count > 0 ? states[0] : null;
				if (hasPending)
				{
					RunningState asked = Find(pendingHash);
					if (asked != null)
						first = asked;
					hasPending = false;
				}
				if (first != null)
					Enter(first);
				return;
			}

			if (hasPending)
			{
				hasPending = false;
				RunningState next = Find(pendingHash);
				if (next != null)
				{
					Exit();
					Enter(next);
					return;
				}
			}

			if (current != null)
			{
				var info = new AnimatorStateInfo(current.name);
				foreach (StateMachineBehaviour behaviour in current.behaviours.ToArray())
					behaviour.OnStateUpdate(this, info, 0);
			}
		}

		private void Enter(RunningState state)
		{
			current = state;
			currentName = state.name;
			var info = new AnimatorStateInfo(state.name);
			foreach (StateMachineBehaviour behaviour in state.behaviours.ToArray())
				behaviour.OnStateEnter(this, info, 0);
		}

		private void Exit()
		{
			if (current == null)
				return;
			RunningState old = current;
			var info = new AnimatorStateInfo(old.name);
			foreach (StateMachineBehaviour behaviour in old.behaviours.ToArray())
				behaviour.OnStateExit(this, info, 0);
		}

		/// <summary>
		/// This Animator's own instance of a controller's behaviour: constructed anew, with the serialized
		/// fields of the asset's instance copied (as Instantiate does).
		/// </summary>
		private static StateMachineBehaviour CopyBehaviour(StateMachineBehaviour original)
		{
			var copy = Cloner.CreateInstance<StateMachineBehaviour>(original.GetType());
			copy.name = original.name;
			Cloner.CopyFields(original, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
			return copy;
		}

		private RunningState Find(int hash)
		{
			foreach (RunningState state in states)
				if (state.hash == hash)
					return state;
			return null;
		}

		/// <summary>
		/// Builds this Animator's own states, with copies of the controller's behaviours; again (and from the
		/// first state) when the controller is replaced.
		/// </summary>
		private void EnsureStates()
		{
			RuntimeAnimatorController controller = runtimeAnimatorController;
			if (states != null && ReferenceEquals(builtFor, controller))
				return;
			builtFor = controller;
			states = new List<RunningState>();
			current = null;
			started = false;
			if (controller == null)
				return;
			foreach (AnimatorControllerState source in controller.States)
			{
				if (source == null)
					continue;
				var state = new RunningState
				{
					name = source.name ?? "",
					hash = StringToHash(source.name ?? ""),
					behaviours = new List<StateMachineBehaviour>()
				};
				if (source.behaviours != null)
					foreach (StateMachineBehaviour behaviour in source.behaviours)
						if (behaviour != null)
							state.behaviours.Add(CopyBehaviour(behaviour));
				states.Add(state);
			}
		}
	}
}
