/*
 * Lets a color picker read and set this object's camera background color.
 */
using UnityEngine;

public class CameraBgColor: MonoBehaviour
{
	void OnSetColor( Color color )
	{
		GetComponent<Camera>().backgroundColor = color;
	}


	void OnGetColor( ColorPicker picker )
	{
		picker.NotifyColor( GetComponent<Camera>().backgroundColor );
	}
}
