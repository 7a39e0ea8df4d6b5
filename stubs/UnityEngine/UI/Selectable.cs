// Stand-in for UnityEngine.UI.Selectable, Button and Toggle: controls that the host clicks (a Button's
// onClick is invoked; a Toggle's isOn flips, which raises onValueChanged).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Selectable : MonoBehaviour
	{
		// Serialized as "interactable".
		public bool interactable = true;

		// Serialized as "image": the target graphic (as an Image).
		public Image image;
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		// Serialized as "onClick": {"calls": [...]}.
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		// Serialized as "onValueChanged": {"calls": [...]}; a call without "arg" gets the new isOn.
		public ToggleEvent onValueChanged = new ToggleEvent();

		// Serialized as "m_IsOn".
		[SerializeField] private bool m_IsOn;

		/// <summary>
		/// Setting a different value raises onValueChanged with it.
		/// </summary>
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value)
					return;
				m_IsOn = value;
				onValueChanged.Invoke(m_IsOn);
			}
		}
	}
}
