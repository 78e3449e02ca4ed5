/*
 * Puts this object at the given position and rotation, replacing both outright.
 */
using UnityEngine;

public class panelMover : MonoBehaviour
{
    public void MovePanel(Vector3 position, Quaternion rotation)
    {
        transform.position = position;
        transform.rotation = rotation;
    }
}
