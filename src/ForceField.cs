/*
 * On each physics step, pushes every rigidbody that TriggerBase tracks inside the trigger, either
 * along this object's right axis or away from its center.
 */
using UnityEngine;

public class ForceField : TriggerBase
{
	public enum ForceType
    {
        Directional,
        Spherical
    }

    public ForceMode Mode;

    public float Force = 10;

    public ForceType Type = ForceType.Spherical;

    protected override void PhysicsTick(Rigidbody body)
	{
        switch (Type)
        {
        case ForceType.Directional:
            {
                body.AddForce (transform.right * Force, Mode);
            }
            break;
        case ForceType.Spherical:
            {
                var direction = body.position - transform.position;
                // The magnitude is Force divided by distance, so Force 10 at 5 units gives 2.
                body.AddForce (direction.normalized * Force / direction.magnitude, Mode);
            }
            break;
        }
    }
}
