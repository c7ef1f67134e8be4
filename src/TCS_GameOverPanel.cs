/*
 * Fills the game-over screen. Show writes the title text and the score, converted to a string,
 * into two labels. Instance finds the scene's panel on first use and caches it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TCS_GameOverPanel : MonoBehaviour
{   
    private static TCS_GameOverPanel _Instance;
    public static TCS_GameOverPanel Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<TCS_GameOverPanel>();
            }
            return _Instance;
        }
    }

    public Text titleText;
    public Text scoreText;

    private void Start()
    {

    }


    public void Show(string text,int score)
    {
        titleText.text = text;
        scoreText.text = score.ToString();
    }

}
