// Stand-in for UnityEngine.RuntimeAnimatorController, StateMachineBehaviour, AnimatorStateInfo and
// AnimatorUpdateMode. A controller asset is a list of named states, each with its behaviours:
// { "type": "UnityEngine.RuntimeAnimatorController",
//   "states": [ { "name": "Think", "behaviours": [ { "type": "Game.Player.AIStateThink", "<field>": <value> } ] } ] }
// (There are no clips, transitions or conditions: a trigger or Play moves straight to the state of that name.)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorUpdateMode
	{
		Normal = 0,
		AnimatePhysics = 1
	}

	/// <summary>
	/// One state of a controller asset.
	/// </summary>
	[Serializable]
	public class AnimatorControllerState
	{
		public string name;
		public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
	}

	/// <summary>
	/// In this stand-in a ScriptableObject, so that Resources loads it like other assets.
	/// </summary>
	public class RuntimeAnimatorController : ScriptableObject
	{
		[SerializeField] private List<AnimatorControllerState> states = new List<AnimatorControllerState>();

		internal List<AnimatorControllerState> States
		{
			get { return states ?? (states = new List<AnimatorControllerState>()); }
		}
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}
	}

	public struct AnimatorStateInfo
	{
		private readonly string name;

		internal AnimatorStateInfo(string name)
		{
			this.name = name;
		}

		public bool IsName(string name)
		{
			return this.name != null && (name == this.name || name == "Base Layer." + this.name);
		}
	}
}
