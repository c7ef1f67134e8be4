/*
 * One entry in the stage list. SetStage gives it a one-based "Race" label, locks it unless the
 * saved unlocked index reaches it, and lights stars from a per-stage PlayerPrefs count. Pressing
 * it sets the skybox tint and raises EventManager.StageSelected with its zero-based index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StageUI : MonoBehaviour {
    [SerializeField] private Text stageName;
    [SerializeField] private GameObject stageLockedUI;
    [SerializeField] private Image Star1;
    [SerializeField] private Image Star2;
    [SerializeField] private Image Star3;
    public Material skybox;
    private int stageIndex;

    public void SetStage(int index)
    {
        stageIndex = index;
        stageName.text = "Race " + (index + 1);

        // For example, a saved value of 2 unlocks indexes 0, 1 and 2; index 0 is always unlocked.
        bool isUnlocked = PlayerPrefs.GetInt("SlideGameplayStage", 0) >= index;
        stageLockedUI.SetActive(!isUnlocked);
        // Turning off the Button component blocks the click that would call StageSelected.
        GetComponent<Button>().enabled = isUnlocked;

        int stars = PlayerPrefs.GetInt("StarStage" + index, 0);
        Star1.enabled = stars >= 1;
        Star2.enabled = stars >= 2;
        // The third star lights only when the stored count is exactly 3.
        Star3.enabled = stars == 3;
    }

    public void StageSelected(){
        if (stageIndex < 10){
            skybox.SetColor("_Tint", new Color(0.50196078431f, 0.50196078431f, 0.50196078431f, 0.50196078431f));
        } else {
            skybox.SetColor("_Tint", new Color(0.1254902f, 0.03529412f, 0.03529412f, 0.50196078431f));
        }

        // The tint is set before the event, so it is already in place when the stage loads.
        EventManager.StageSelected(stageIndex);
    }
}
