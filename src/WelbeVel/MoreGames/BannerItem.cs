/*
 * Holds a promotional banner's UI references and opens its game link when the banner is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.MoreGames
{
    public class BannerItem : MonoBehaviour
    {
        public string GameURL;
        public Text NameField; 
        public RawImage Face; 
        public RawImage Icon;
        public Text MessageText;
        public Image InstallButtonImage;
        public Text InstallButtonText;
        [HideInInspector]
        public string bundleID; 

        public void OnClicked()
        {
            // Opens whatever GameURL holds when the click arrives.
            Application.OpenURL(GameURL);
        }
    }
}
