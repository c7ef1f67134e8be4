using UnityEngine;
using UnityEngine.UI;

public class TEMP2 : MonoBehaviour
{
    Text txt;
    void Start()
    {
        // GetComponent returns null here if this object has no Text.
        txt = GetComponent<Text>(); 
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
