// Stand-in for the Unity UI controls (UnityEngine.UI): Selectable, Button, Slider and ScrollRect as state, with the button's click event; no input routing or layout.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		[SerializeField] bool m_Interactable = true;

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}
	}

	// The engine presses a button by invoking onClick; a test does the same.
	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get { return m_OnClick; }
			set { m_OnClick = value; }
		}
	}

	public class Slider : Selectable
	{
		[SerializeField] float m_MinValue;
		[SerializeField] float m_MaxValue = 1f;
		[SerializeField] float m_Value;

		// Clamped into the range.
		public float value
		{
			get { return m_Value; }
			set { m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); }
		}
	}

	public class ScrollRect : UIBehaviour
	{
		[SerializeField] float m_Vertical = 1f;

		// 0 is the bottom of the content, 1 the top.
		public float verticalNormalizedPosition
		{
			get { return m_Vertical; }
			set { m_Vertical = Mathf.Clamp01(value); }
		}
	}
}
