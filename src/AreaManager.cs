/*
 * Cycles through the boats array one at a time: it deactivates the current boat, activates its
 * neighbour and shows that boat's details on boatPanel.
 */
using UnityEngine;
using System.Xml.Serialization;

public class AreaManager : MonoBehaviour {

	public GameObject leftBoatArrow;
	public GameObject rightBoatArrow;
	public GameObject boatsContainer;
	public BoatPanel boatPanel;

	public GameObject[] boats;

	private int area;
	private int boatSelection;

	private bool rotating;
	private Camera myCam;
	private Vector3 screenPos;
	private float angleOffset;
	public int rotationSpeed;


	// Use this for initialization
	void Start () {
		boatPanel.SetInfoPanel(boats[0]);
	}

	public void LeftBoatArrowPressed(){
		boats [boatSelection].SetActive (false);
		boatSelection--;
		// Wraps below zero to the last index. With three boats, 0 becomes -1 and then 2.
		boatSelection = boatSelection >= 0 ? boatSelection : boats.Length -1;
		boats [boatSelection].SetActive (true);
		boatPanel.SetInfoPanel (boats [boatSelection]);
	}
	public void RightBoatArrowPressed(){
		boats [boatSelection].SetActive (false);
		// Modulo wraps past the end. With three boats, index 2 becomes 0.
		boatSelection = (boatSelection + 1) % boats.Length;
		boats [boatSelection].SetActive (true);
		boatPanel.SetInfoPanel (boats [boatSelection]);
	}
}
