/*
 * Holds a score value, 5000 by default and editable per instance.
 */
using UnityEngine;

public class TCS_MagicBox : MonoBehaviour {

    public float score = 5000f;

}
