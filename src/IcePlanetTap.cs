/*
 * When this body reaches a Tap-tagged collider, it freezes, snaps to that collider's position and
 * rotation, and moves the dialogue on the collider's parent to part 2.
 */
using UnityEngine;

public class IcePlanetTap : MonoBehaviour
{
    protected void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag("Tap"))
        {
            GetComponent<Rigidbody>().isKinematic = true;

            transform.position = c.transform.position;
            transform.rotation = c.transform.rotation;

            c.transform.parent.GetComponent<Dialogue>().SkipTo(2);
        }
    }
}
