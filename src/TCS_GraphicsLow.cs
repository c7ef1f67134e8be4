using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows onSprite while the quality level is 0, otherwise the image's original sprite.
/// </summary>
public class TCS_GraphicsLow : MonoBehaviour
{

    Image sprite;

    public Sprite onSprite;
    Sprite offSprite;

    void Awake()
    {
        sprite = GetComponent<Image>();
        // The sprite set in the editor is kept as the off state.
        offSprite = sprite.sprite;
    }

    void Update()
    {

        if (QualitySettings.GetQualityLevel() == 0)
        {
            if (sprite.sprite != onSprite)
            {
                sprite.sprite = onSprite;
            }
        }
        else
        {
            if (sprite.sprite != offSprite)
            {
                sprite.sprite = offSprite;
            }
        }

    }
}
