/*
 * Swaps its Image between onSprite and the sprite it started with. Every frame it checks whether
 * quality level index 0 is active, and it reassigns the sprite only when the sprite differs.
 */
using UnityEngine;
using UnityEngine.UI;

public class TCS_GraphicsLow : MonoBehaviour
{

    Image image;

    public Sprite onSprite;
    Sprite offSprite;

    void Awake()
    {
        image = GetComponent<Image>();
        offSprite = image.sprite;
    }

    void Update()
    {

        if (QualitySettings.GetQualityLevel() == 0)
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
