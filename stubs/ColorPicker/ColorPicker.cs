// Stand-in for the ColorPicker UI asset: holds a colour and talks to its receiver GameObject by messages (OnGetColor to ask, OnSetColor to tell).
using UnityEngine;

public class ColorPicker : MonoBehaviour
{
	public GameObject receiver;
	public Color color = Color.white;

	// Asks the receiver for its current colour; it answers through NotifyColor.
	void Start()
	{
		if (receiver != null) receiver.SendMessage("OnGetColor", this, SendMessageOptions.DontRequireReceiver);
	}

	// Takes a colour (picked, or reported by the receiver) and sends it to the receiver.
	public void NotifyColor(Color c)
	{
		color = c;
		if (receiver != null) receiver.SendMessage("OnSetColor", c, SendMessageOptions.DontRequireReceiver);
	}
}
