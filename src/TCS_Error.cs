/*
 * Shows a timed error message. ShowError activates the content object and writes the message into
 * infoText, then starts a coroutine that hides the content three seconds later. Instance finds the
 * scene's component on first use and caches it.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;

public class TCS_Error : MonoBehaviour
{
    private static TCS_Error _Instance;
    public static TCS_Error Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<TCS_Error>();
            }
            return _Instance;
        }
    }

    public enum ErrorType
    {
        NotEnoughCoins,
        FreeCoins
    }
    public ErrorType errorType;
    public GameObject content;
    public Text infoText;

    void Awake()
    {

    }

    public void ShowError(string info,ErrorType type)
    {
        content.SetActive(true);

        infoText.text = info;
        StartCoroutine(Close());
    }

    IEnumerator Close()
    {
        yield return new WaitForSeconds(3);

        content.SetActive(false);
    }


}
