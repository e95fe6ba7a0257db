/*
 * Casts a ray from this object's position each physics step and turns changes into events. Enter
 * fires once when hits begin, Stay on every step with a hit, and Exit once when hits stop.
 */
using UnityEngine;
using UnityEngine.Events;

[AddComponentMenu("")]
public class RaycastEvent : EventBase
{
    public Rigidbody Body;
    public Vector3 Direction = Vector3.forward;
    public float Distance = 1f;
    public UnityEvent Enter;
    public UnityEvent Stay;
    public UnityEvent Exit;

    private bool hasRaycast;

    protected void FixedUpdate()
    {
        if (Physics.Raycast(transform.position, Direction, Distance))
        {
            if (!hasRaycast)
            {
                Enter.Invoke();
                hasRaycast = true;
            }

            Stay.Invoke();
        }
        else if (hasRaycast)
        {
            Exit.Invoke();
            hasRaycast = false;
        }
    }

    public void OnDrawGizmos()
    {
        // Red means the last physics step hit something; the gizmo line is Direction normalized
        // and scaled to Distance.
        Gizmos.color = hasRaycast ? Color.red : Color.cyan;
        Gizmos.DrawLine(transform.position, transform.position + Direction.normalized * Distance);
    }
}
