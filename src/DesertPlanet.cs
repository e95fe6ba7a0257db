/*
 * Advances the attached dialogue to part 2 once every child part has been received, and calls it
 * again on every frame after that; with no parts it fires at once.
 */
using UnityEngine;

public class DesertPlanet : MonoBehaviour
{
    private DesertPlanetPart[] parts;
	
    protected void Awake()
    {
        parts = GetComponentsInChildren<DesertPlanetPart>();
    }

    protected void Update()
    {
        foreach (DesertPlanetPart part in parts)
        {
            if (part.Received == false)
            {
                return;
            }
        }

        GetComponent<Dialogue>().SkipTo(2);
    }
}
