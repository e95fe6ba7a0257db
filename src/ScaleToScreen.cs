/*
 * Sets this object's x and y scale each frame, also in edit mode, to the width and height of the
 * main camera's view at a depth equal to minus the camera's z position.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScaleToScreen : MonoBehaviour
{
    protected void Update()
    {
        var camera = Camera.main.transform;

        var bottomleft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, -camera.transform.position.z));
        var topright = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, -camera.transform.position.z));

        transform.localScale = new Vector3(topright.x - bottomleft.x, topright.y - bottomleft.y, 1);
    }
}
