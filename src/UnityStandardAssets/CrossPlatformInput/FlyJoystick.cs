using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{

	/// <summary>
	/// On-screen joystick that writes the two named virtual axes and keeps the player's rigidbody
	/// kinematic while enabled.
	/// </summary>
	public class FlyJoystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
	{
        public Transform stickMovement;
        public GameObject player;

		public enum AxisOption
		{
			// Options for which axes to use
			Both, // Use both
			OnlyHorizontal, // Only horizontal
			OnlyVertical // Only vertical
		}
			
		public AxisOption axesToUse = AxisOption.Both; // The options for the axes that the still will use
		/// <summary>
		/// Must match the names read through CrossPlatformInputManager, or input goes nowhere.
		/// </summary>
		public string horizontalAxisName = "Horizontal1"; // The name given to the horizontal axis for the cross platform input
		public string verticalAxisName = "Vertical1"; // The name given to the vertical axis for the cross platform input

		public float MovementRange = 100;
        
		Vector3 m_StartPos;
		bool m_UseX; // Toggle for using the x axis
		bool m_UseY; // Toggle for using the Y axis
		CrossPlatformInputManager.VirtualAxis m_HorizontalVirtualAxis; // Reference to the joystick in the cross platform input
		CrossPlatformInputManager.VirtualAxis m_VerticalVirtualAxis; // Reference to the joystick in the cross platform input


		void OnEnable()
		{
            player.GetComponent<Rigidbody>().isKinematic = true;
        }


		void Awake()
		{
            CreateVirtualAxes();
            // The axes must be registered here before any pointer event calls Update on them.
            player.GetComponent<Rigidbody>().isKinematic = true;
            gameObject.SetActive(true);
		}


        void Start()
		{            
			// Treated as a fraction of screen height, e.g. 0.1 on a 1080 pixel screen gives 108
			// pixels; the default 100 would exceed the screen.
			MovementRange = MovementRange*Screen.height;
			m_StartPos = transform.position;
		}

		
		/// <summary>
		/// Turns the stick offset into about -1 to 1 per axis by dividing by MovementRange.
		/// </summary>
		void UpdateVirtualAxes(Vector3 value)
		{
			var delta = m_StartPos - value;
			delta.y = -delta.y;
            delta.x = -delta.x;
			delta /= MovementRange;
			if (m_UseX)
			{
				m_HorizontalVirtualAxis.Update(delta.x);
			}

			if (m_UseY)
			{
				m_VerticalVirtualAxis.Update(delta.y);
			}
		}

		
		void CreateVirtualAxes()
		{
			// set axes to use
			m_UseX = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyHorizontal);
			m_UseY = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyVertical);

			// create new axes based on in-game input
			if (m_UseX) 
			{
				m_HorizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(horizontalAxisName); 
				CrossPlatformInputManager.RegisterVirtualAxis(m_HorizontalVirtualAxis); 
			}

			if (m_UseY) 
			{
				m_VerticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(verticalAxisName); 
				CrossPlatformInputManager.RegisterVirtualAxis(m_VerticalVirtualAxis); 
			}
		}


		public void OnDrag(PointerEventData data)
		{
            Vector3 deltaPos = Vector3.zero;

            if (m_UseX)
            {
                // Truncated to whole pixels before clamping to a circle of radius MovementRange.
                int delta = (int)(data.position.x - m_StartPos.x);
                deltaPos.x = delta;
            }

            if (m_UseY)
            {
                int delta = (int)(data.position.y - m_StartPos.y);
                deltaPos.y = delta;
            }

            // Clamp the delta to the joystick image, then finally move the stick position.
            stickMovement.position = Vector3.ClampMagnitude(new Vector3(deltaPos.x, deltaPos.y, deltaPos.z), MovementRange) + m_StartPos;
            
            UpdateVirtualAxes( stickMovement.position);
        }


		public void OnPointerUp(PointerEventData data)
		{
            stickMovement.position = m_StartPos;
			UpdateVirtualAxes(m_StartPos);
        }

		public void OnPointerDown(PointerEventData data) 
		{
			// The centre is reset to the joystick's own position, not to the touch point.
			m_StartPos = transform.position; // Set the start pos to the touch/pointers current pos
            Vector3 deltaPos = new Vector2( data.position.x - m_StartPos.x, data.position.y - m_StartPos.y);

            stickMovement.position = Vector3.ClampMagnitude(new Vector3(deltaPos.x, deltaPos.y, deltaPos.z), MovementRange) + m_StartPos;
           
            UpdateVirtualAxes(stickMovement.position);          
        }

		/// <summary>
		/// Deregisters the axes so another joystick can register the same names later.
		/// </summary>
		void OnDestroy()
		{
			// remove the joysticks from the cross platform input
			if (m_UseX)
			{
				m_HorizontalVirtualAxis.Remove();
			}
			if (m_UseY)
			{
				m_VerticalVirtualAxis.Remove();
			}
		}
	}
}
