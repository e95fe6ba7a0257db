/*
 * Each physics step, a spring force pulls this rigidbody back toward the distance from Parent it
 * had at Awake.
 */
using UnityEngine;

public class Joint : MonoBehaviour {
    public Transform Parent;
    new Rigidbody rigidbody;
    public float distance;
    public float Stiffness = 0.5f;

    protected void Awake()
    {
        rigidbody = GetComponent<Rigidbody>();
        distance = (rigidbody.position - Parent.position).magnitude;
    }

	protected void FixedUpdate()
	{
		var vector = Parent.position - rigidbody.position;
		var magnitude = vector.magnitude;
        // Stretch beyond the rest distance pulls toward Parent, and compression turns negative and
        // pushes away.
        magnitude -= distance;
        rigidbody.AddForce(vector.normalized * magnitude * Stiffness);
	}
}
