/*
 * Moves an object back and forth along the line from its parent, swinging around its starting
 * distance, and shrinks it slightly the farther it swings. Awake records the rest distance and
 * direction and gives each instance its own amplitude and speed.
 */
using UnityEngine;

public class CloudAnimation : MonoBehaviour
{
    public float Offset = 1;
    public float OffsetOffset = .5f;
    public float Speed = 1;

    protected void Awake()
    {
        scale = transform.localScale.x;

        direction = transform.position - transform.parent.position;
        distance = direction.magnitude;
        direction = direction.normalized;

        Offset += Random.Range(-OffsetOffset, OffsetOffset);
        // Speed lands within ±50% of its inspector value, so a Speed of 1 becomes something
        // between 0.5 and 1.5.
        Speed += Random.Range(Speed * -.5f, Speed * .5f);
    }

    protected void Update()
    {
        period = Mathf.Sin(Time.time * Speed) * Offset;

        transform.position = transform.parent.position + direction * (distance + period);

        period = Mathf.Abs(period);

        // The target scale is scale * (1 - |period| / 10), so with Offset 1 it dips to 0.9 of the
        // start at most; it is approached by easing with t = deltaTime / 0.5.
        transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one * (scale - period * scale / 10), Time.deltaTime / 0.5f);
    }

    private float scale;
    private float period;

    private float distance;
    private Vector3 direction;
}
