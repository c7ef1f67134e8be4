/*
 * Acts as the toggle for the LensFlares preference. Check flips the stored value between 0 and 1.
 * Update shows onSprite while the value is 1 and the Image's starting sprite otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class TCS_GraphicsLensFlares : MonoBehaviour {

    Image image;

    public Sprite onSprite;
    Sprite offSprite;

    void Awake()
    {
        image = GetComponent<Image>();
        offSprite = image.sprite;
    }

    public void Check()
    {
        // An unset key reads as 1, so the first toggle stores 0 and turns flares off.
        if (PlayerPrefs.GetInt("LensFlares", 1) == 0)
        {
            PlayerPrefs.SetInt("LensFlares", 1);
        }
        else
        {
            PlayerPrefs.SetInt("LensFlares", 0);
        }
    }

    void Update()
    {
        if (PlayerPrefs.GetInt("LensFlares", 1) == 1)
        {
            if (image.sprite != onSprite)
            {
                image.sprite = onSprite;
            }
        }
        else
        {
            if (image.sprite != offSprite)
            {
                image.sprite = offSprite;
            }
        }
    }
}
