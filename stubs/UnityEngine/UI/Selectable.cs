// Stand-in for UnityEngine.UI.Selectable, Button and Toggle: controls the host clicks through
// IPointerClickHandler; a click does what Unity's does (Button: onClick; Toggle: flips isOn).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Selectable : UIBehaviour
	{
		// Serialized as "interactable".
		public bool interactable = true;

		// Serialized as "image": the target graphic (as an Image).
		public Image image;

		public Graphic targetGraphic
		{
			get { return image; }
			set { image = value as Image; }
		}

		public virtual bool IsInteractable()
		{
			return interactable;
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		// Serialized as "onClick": {"calls": [...]}.
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>
		/// A left click on an active, interactable button invokes onClick.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData != null && eventData.button != PointerEventData.InputButton.Left)
				return;
			Press();
		}

		private void Press()
		{
			if (!IsActive() || !IsInteractable())
				return;
			onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		// Serialized as "graphic": the check mark.
		public Graphic graphic;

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

		/// <summary>
		/// A left click on an active, interactable toggle flips isOn.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData != null && eventData.button != PointerEventData.InputButton.Left)
				return;
			if (!IsActive() || !IsInteractable())
				return;
			isOn = !isOn;
		}
	}
}
