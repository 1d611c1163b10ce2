// Stands in for Unity's UI controls (UnityEngine.UI): Selectable, Button and Toggle. A pointer click
// (OnPointerClick, which the host calls) invokes Button.onClick or flips Toggle.isOn; a toggle
// raises onValueChanged only when its value really changes, and keeps its ToggleGroup consistent.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public Graphic targetGraphic;
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (!IsActive())
				return;
			onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		public enum ToggleTransition { None, Fade }

		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		public ToggleTransition toggleTransition = ToggleTransition.Fade;
		public ToggleEvent onValueChanged = new ToggleEvent();

		[SerializeField] bool m_IsOn;
		[SerializeField] ToggleGroup m_Group;

		public bool isOn
		{
			get { return m_IsOn; }
			set { Set(value); }
		}

		public ToggleGroup group
		{
			get { return m_Group; }
			set { SetToggleGroup(value, true); }
		}

		void Set(bool value)
		{
			if (m_IsOn == value)
				return;
			m_IsOn = value;
			if (m_Group != null && m_Group.IsActive() && IsActive())
			{
				// A group that may not be left empty keeps this toggle on.
				if (m_IsOn || !m_Group.AnyTogglesOn())
				{
					m_IsOn = true;
					m_Group.NotifyToggleOn(this);
				}
			}
			if (m_IsOn == value)
				onValueChanged.Invoke(m_IsOn);
		}

		void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
		{
			if (m_Group != null)
				m_Group.UnregisterToggle(this);
			if (setMemberValue)
				m_Group = newGroup;
			if (newGroup != null && IsActive())
			{
				newGroup.RegisterToggle(this);
				if (isOn)
					newGroup.NotifyToggleOn(this);
			}
		}

		protected virtual void OnEnable() { SetToggleGroup(m_Group, false); }
		protected virtual void OnDisable() { SetToggleGroup(null, false); }

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (!IsActive())
				return;
			isOn = !isOn;
		}
	}
}
