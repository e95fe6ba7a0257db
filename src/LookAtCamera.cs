/*
 * After each frame's movement, turns this object to face the main camera.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour {
    protected void LateUpdate()
    {
        transform.LookAt(Camera.main.transform);
    }
}
