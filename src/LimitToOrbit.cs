/*
 * Keeps a rigidbody on a sphere around Target. Awake records the starting distance, and each
 * FixedUpdate projects the body back to that distance along its current direction.
 */
using UnityEngine;

public class LimitToOrbit : MonoBehaviour
{
    public Transform Target;

    protected void Awake()
    {
        rigidbody = GetComponent<Rigidbody>();

        distance = (Target.position - rigidbody.position).magnitude;
    }

    protected void FixedUpdate()
    {
        var current = rigidbody.position - Target.position;

        current = current.normalized * distance;

        rigidbody.position = Target.position + current;
    }

    private float distance;

    private Rigidbody rigidbody;
}
