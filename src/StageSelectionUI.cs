/*
 * Builds the stage list in Awake by creating numberOfStages copies of the prefab under
 * stageParent, each given its index. In Start it shows the Endless button only when StageSelection
 * reports an unlocked index of at least 2; otherwise it shows the locked placeholder.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StageSelectionUI : MonoBehaviour {
    public const int MAX_LEVELS = 9;
    public ScrollRect SelectionScrollRect;
    [SerializeField] private GameObject stageUIprefab;
    [SerializeField] private GameObject EndlessButton;
    [SerializeField] private GameObject EndlessLocked;
    [SerializeField] private int numberOfStages;
    [SerializeField] private Transform stageParent;
    private float ScrollPosMultiplier = 0.13819976f;

    void Awake(){
        for(int i=0; i<numberOfStages; i++)
        {
            StageUI stage = Instantiate(stageUIprefab, stageParent).GetComponent<StageUI>();
            stage.SetStage(i);
        }
    }

    void Start(){
        // Index 2 is the third race, which LevelCompleted unlocks after the race at index 1 is
        // finished.
        if(StageSelection.Instance.UnlockedLevel >= 2)
        {
            EndlessButton.SetActive(true);
            EndlessLocked.SetActive(false);
        }
        else
        {
            EndlessButton.SetActive(false);
            EndlessLocked.SetActive(true);
        }
    }

    public void LoadEndless()
    {
        // The persistent StageSelection does the scene loading, so this list can be unloaded along
        // with its scene.
        StageSelection.Instance.OnEndless();
    }



}
