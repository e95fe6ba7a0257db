/*
 * Pulls each rigidbody whose collider is inside this trigger toward this object on every physics
 * step. Bodies are added to a set on enter and removed on exit, and destroyed ones are pruned
 * before each pass.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlanetPhysics : MonoBehaviour
{
    public float Gravity = 10.0f;
    
    protected void OnTriggerEnter(Collider collider)
    {
        Rigidbody body = collider.GetComponent<Rigidbody>();
        
        if (body != null)
        {
            bodies.Add (body);
        }
    }

    protected void OnTriggerExit(Collider collider)
    {
        Rigidbody body = collider.GetComponent<Rigidbody>();
        
        if (body != null)
        {
            bodies.Remove (body);
        }
    }

    protected void FixedUpdate()
    {
        bodies.RemoveWhere(body => body == null);

        foreach (var body in bodies)
        {
            var pos = transform.position;
            pos -= body.position;
            
            float modifier = pos.sqrMagnitude;
            
            if (modifier < 1)
            {
                modifier = 1;
            }

            // The force is pos / |pos|², so it falls off as 1 / distance, with the squared
            // distance floored at 1; at 10 units it is Gravity × 0.1.
            modifier = 1 / modifier;

            body.AddForce(pos * modifier * Gravity);
        }
    }

    private HashSet<Rigidbody> bodies = new HashSet<Rigidbody>();
}
