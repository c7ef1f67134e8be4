/*
 * In each LateUpdate, snaps every listed transform to the world rotation the first item had at
 * Awake, after other updates have moved them.
 */
using UnityEngine;

public class ResetRotation : MonoBehaviour
{
    public Transform[] Items;

    private Quaternion defaultRot = Quaternion.identity;

    private void Awake()
    {
        if (Items.Length > 0)
            defaultRot = Items[0].rotation;
    }

    private void LateUpdate()
    {
        for (int x = 0; x < Items.Length; x++)
        {
            Items[x].rotation = defaultRot;
        }
    }
}
