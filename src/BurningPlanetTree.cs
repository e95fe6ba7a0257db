/*
 * A fire that goes out for good once a Waterfall-tagged collider touches it, with its state stored
 * under its own Guid.
 */
using UnityEngine;

public class BurningPlanetTree : UniqueGuid
{
    public bool IsBurning = true;

    protected void Awake()
    {
        // The default of 1 means a tree with no saved entry starts out burning.
        IsBurning = Prefs.Load(Guid, 1) == 1;

        if (!IsBurning)
        {
            GetComponent<ParticleSystem>().Stop();
        }
    }

    protected void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag("Waterfall"))
        {
            IsBurning = false;

            Change();

            Prefs.Save(0, Guid);
        }
    }

    protected void Change()
    {
        GetComponent<ParticleSystem>().Stop();
    }
}
