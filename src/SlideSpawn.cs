/*
 * Moves the single Item onto one of the preset spawn transforms, copying its position and
 * rotation.
 */
using UnityEngine;

public class SlideSpawn : MonoBehaviour
{
    [SerializeField]
    private Transform[] ItemPositions;
    [SerializeField]
    private GameObject Item;
    public int TotalSpawnPoints { get { return ItemPositions.Length; } }

    /// <summary>
    /// index must lie in 0..TotalSpawnPoints-1.
    /// </summary>
    public void SetPosition(int index)
    {
        Item.transform.position = ItemPositions[index].position;
        Item.transform.rotation = ItemPositions[index].rotation;
    }
}
