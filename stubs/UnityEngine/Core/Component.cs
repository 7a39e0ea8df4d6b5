// Stands in for UnityEngine.Component, Behaviour and MonoBehaviour (GetComponent*, enabled state, coroutines).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject m_GameObject;
		// lifecycle state kept by Engine
		[NonSerialized] internal bool m_Registered, m_Awoken, m_EnableCalled, m_Started, m_StartQueued;
		[NonSerialized] internal Action m_Update;

		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject?.m_Transform;

		/// <summary>Enabled for messages: Behaviours use their enabled flag, other components count as enabled.</summary>
		internal virtual bool EnabledForMessages => true;

		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>(bool includeInactive = false) => m_GameObject.GetComponentInParent<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		[SerializeField, SerializedName("enabled")] bool m_Enabled = true;

		public bool enabled
		{
			get => m_Enabled;
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (m_GameObject != null && m_GameObject.m_Live && m_GameObject.m_ActiveInHierarchy)
				{
					if (value) Engine.ActivateComponent(this); else Engine.DeactivateComponent(this);
				}
			}
		}
		public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;
		internal override bool EnabledForMessages => m_Enabled;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Starts a coroutine: it runs at once up to its first yield, then from the coroutine phase of each frame.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("StartCoroutine: routine is null");
			if (m_GameObject == null || !m_GameObject.activeInHierarchy || !m_GameObject.m_Live)
			{
				Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
				return null;
			}
			return Coroutines.Start(this, routine);
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) Coroutines.Stop(routine); }
	}
}
