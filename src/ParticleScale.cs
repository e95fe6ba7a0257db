/*
 * Scales this object to 5 × 10 / speed of the parent's 2D body, capped at 5, so a speed of 20
 * gives 2.5.
 */
using UnityEngine;

public class ParticleScale : MonoBehaviour
{
    private Rigidbody2D rigidbody;

    protected void Awake()
    {
        rigidbody = transform.parent.GetComponent<Rigidbody2D>();
    }

    protected void Update()
    {
        float modifier = 1 / (rigidbody.velocity.magnitude / 10);

        modifier = Mathf.Clamp(modifier, 0, 1);

        transform.localScale = Vector3.one * modifier * 5;
    }
}
