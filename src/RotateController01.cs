/*
 * Spins this object around its local Y axis while the left mouse button is held, using the
 * horizontal mouse movement since the previous frame.
 */
using UnityEngine;

public class RotateController01 : MonoBehaviour
{

    private Vector2 startPos;
    void Update()
    {
        float needRotY = 0;
        if (Input.GetMouseButtonDown(0))
        {
            startPos = Input.mousePosition;
        }
        else if (Input.GetMouseButton(0))
        {
            // One degree per pixel: moving 10 pixels right turns the object 10 degrees.
            needRotY = (Input.mousePosition.x) - (startPos.x);
            startPos = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            startPos = Vector2.zero;
        }
        transform.Rotate(0, needRotY, 0);
    }


}
