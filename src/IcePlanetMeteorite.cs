/*
 * A meteorite becomes heated and tagged "Meteorite", the tag IcePlanet accepts, when it touches a
 * Volcano-tagged collider. Its glow eases toward red while heated and toward black otherwise.
 */
using UnityEngine;

public class IcePlanetMeteorite : UniqueGuid
{
    public bool IsHeated;

    private Material material;

    protected void Awake()
    {
        // The inspector value is the default when nothing is saved.
        IsHeated = Prefs.Load(Guid, IsHeated ? 1 : 0) == 1;

        material = GetComponent<MeshRenderer>().material;

        if (IsHeated )
        {
            material.SetColor("_EmissionColor", Color.red);

            gameObject.tag = "Meteorite";
        }
    }

    protected void Update()
    {
        material.SetColor("_EmissionColor", Color.Lerp(material.GetColor("_EmissionColor"), IsHeated ? Color.red : Color.black, Time.deltaTime));

        // Saving every frame also stores the cooling that IcePlanet applies by clearing IsHeated.
        Prefs.Save(IsHeated ? 1 : 0, Guid);
    }

    protected void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag("Volcano"))
        {
            IsHeated = true;

            Prefs.Save(1, Guid);

            gameObject.tag = "Meteorite";
        }
    }
}
