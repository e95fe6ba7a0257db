/*
 * Turns this object each frame to face Target, using world forward as the up hint.
 */
using UnityEngine;

public class LookAt : MonoBehaviour
{
    public Transform Target;
    
    protected void Update()
    {
        transform.rotation = Quaternion.LookRotation(Target.position - transform.position, Vector3.forward);
    }
}
