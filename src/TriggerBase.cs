/*
 * Base class for trigger volumes that act on rigidbodies. Colliders entering or leaving are
 * resolved to the Rigidbody on their root object, kept in a set, and passed to overridable hooks.
 * FixedUpdate drops destroyed bodies and calls PhysicsTick once for each tracked body.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerBase : MonoBehaviour
{
    protected virtual void Awake ()
    {
        rigidbodies = new HashSet<Rigidbody>();
    }

    protected virtual void OnTriggerEnter (Collider c)
    {
        // Looking up the root means several child colliders of one body map to the same set entry.
        var body = c.transform.root.GetComponent <Rigidbody>();

        if (body)
        {
            Debug.Log(body.name);
            OnRigidbodyEnter (body);
            rigidbodies.Add (body);
        }
    }

    protected virtual void OnTriggerExit (Collider c)
    {
        var body = c.transform.root.GetComponent <Rigidbody>();

        if (body)
        {
            OnRigidbodyExit (body);
            rigidbodies.Remove (body);
        }
    }

    protected virtual void FixedUpdate ()
    {
        rigidbodies.RemoveWhere (body => body == null);

        foreach (var rigidbody in rigidbodies)
        {
            PhysicsTick (rigidbody);
        }
    }

    protected virtual void PhysicsTick (Rigidbody body)
    {
	}

    protected virtual void OnRigidbodyEnter (Rigidbody body)
    {
    }

    protected virtual void OnRigidbodyExit (Rigidbody body)
    {
    }

    private HashSet<Rigidbody> rigidbodies;
}
