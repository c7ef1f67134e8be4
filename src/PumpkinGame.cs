/*
 * Records a collected pumpkin across sessions with a PlayerPrefs flag keyed by the object's name.
 * On a later load, Awake reads that flag so pumpkins already found are counted again and removed
 * at once. Both paths raise the shared HelloweenCollector count, show its canvas with the total
 * out of five, and tint an icon.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PumpkinGame : MonoBehaviour
{
    private string pumpkinName;
    void Awake()
    {
        if (PlayerPrefs.GetInt(this.gameObject.name) == 1)
        {
            FindObjectOfType<HelloweenCollector>().count += 1;
            FindObjectOfType<HelloweenCollector>().PumkinCanvas.SetActive(true);
            FindObjectOfType<HelloweenCollector>().PumkinCanvas.GetComponentInChildren<Text>().text = "FOUND " + FindObjectOfType<HelloweenCollector>().count + "/5 PUMPKINS";
            pumpkinName = this.gameObject.name;
            // The icon is the GameObject named by the last character of this object's name, so
            // "Pumpkin3" tints the object named "3".
            char lastNum = pumpkinName[pumpkinName.Length - 1];
            Debug.Log(lastNum);
            GameObject.Find(lastNum.ToString()).GetComponent<RawImage>().color = new Color(255, 255, 255, 255);
            Destroy(this.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
        
    }



    public void OnTriggerEnter(Collider other)
    {
        // Only the player finds a pumpkin, once: trigger events still reach a disabled component.
        if (!enabled || other.tag != "Player") return;

        // Saving the flag is what lets Awake restore this pumpkin on the next load.
        PlayerPrefs.SetInt(this.gameObject.name,1);
        FindObjectOfType<HelloweenCollector>().count += 1;
        FindObjectOfType<HelloweenCollector>().PumkinCanvas.SetActive(true);
        FindObjectOfType<HelloweenCollector>().PumkinCanvas.GetComponentInChildren<Text>().text = "FOUND " + FindObjectOfType<HelloweenCollector>().count + "/5 PUMPKINS";
        
        pumpkinName = this.gameObject.name;
        char lastNum = pumpkinName[pumpkinName.Length - 1];
        Debug.Log(lastNum);
        // Destroy only takes effect at frame end, so disabling now makes the guard above ignore
        // any further trigger event this frame.
        this.enabled = false;
        GameObject.Find(lastNum.ToString()).GetComponent<RawImage>().color = new Color(255, 255, 255, 255);
        Destroy(this.gameObject);
    }
}
