/*
 * A collectible that the player picks up by touch and that then shrinks away; the pickup is stored
 * under its Guid.
 */
using UnityEngine;

public class DesertPlanetPart : UniqueGuid
{
    public bool Received;

    protected void Awake()
    {
        Received = Prefs.Load( Guid, 0 ) == 1;

        if (Received)
        {
            // Already collected in an earlier session, so it is hidden at once instead of
            // shrinking.
            transform.localScale = Vector3.zero;
        }
    }

    protected void Update()
    {
        if (Received)
        {
            // Each frame removes about twice the frame time's share of the remaining scale, so it
            // shrinks fast at first and approaches zero without reaching it.
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime / 0.5f);
        }
    }

    protected void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag("Player"))
        {
            Received = true;

            Prefs.Save( 1, Guid );
        }
    }
}
