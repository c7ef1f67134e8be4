/*
 * Lets the player turn boatsContainer about the y axis by dragging the mouse around this object's
 * screen position. On press it stores the angle between this object's right axis and the mouse
 * direction; while the button is held it sets the container's y angle to the current mouse angle
 * plus that offset.
 */
using UnityEngine;

public class Testor : MonoBehaviour {
	private Camera myCam;
	private Vector3 screenPos;
	private float angleOffset;
	public GameObject boatsContainer;
	// Use this for initialization
	void Start () {
		myCam = Camera.main;
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0)){
			screenPos = myCam.WorldToScreenPoint(transform.position);
			Vector3 toMouse = Input.mousePosition - screenPos;
			// In degrees. For example, with the right axis at 0° and the mouse at 90°, the offset
			// is -90.
			angleOffset = (Mathf.Atan2(transform.right.y, transform.right.x) - Mathf.Atan2(toMouse.y, toMouse.x)) * Mathf.Rad2Deg;
		}

		if(Input.GetMouseButton(0)){
			Vector3 toMouse = Input.mousePosition - screenPos;
			float angle = Mathf.Atan2(toMouse.y, toMouse.x) * Mathf.Rad2Deg;
			boatsContainer.transform.eulerAngles = new Vector3(0f, angle + angleOffset, 0f);
		}

	}
}
