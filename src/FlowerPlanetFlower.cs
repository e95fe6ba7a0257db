using UnityEngine;

/// <summary>
/// Glows once every sibling crystal's Moon is within 20 units of its Target (InverseDistance 0.05
/// or more). It then fades its materials from a dim 0.3 to full white and moves the parent's
/// dialogue to part 2.
/// </summary>
public class FlowerPlanetFlower : UniqueGuid 
{
	private Material[] materials;
	private FlowerPlanetCrystal[] crystals;
	private bool isGlowing;
	private float color = 0.3f;
	private float desired = 0.3f;

	protected void Awake()
    {
		materials = GetComponent<MeshRenderer>().materials;
		// Crystals are children of the parent, so the flower must sit beside them; with none, it
		// glows on its first update.
		crystals = transform.parent.GetComponentsInChildren<FlowerPlanetCrystal>();
		isGlowing = Prefs.Load(Guid, 0) == 1;

		// A saved glow sets full brightness at once, with no fade.
		if (isGlowing)
        {
			color = desired = 1f;

			foreach ( Material m in materials )
            {
				m.color = Color.white * color;
			}
		}
	}

	protected void Update()
    {
		if (isGlowing == false)
        {
			foreach (FlowerPlanetCrystal crystal in crystals)
            {
				if (crystal.InverseDistance < 0.05f)
                {
					return;
				}
			}

			isGlowing = true;
            Prefs.Save( 1, Guid );
			desired = 1f;

			transform.parent.GetComponent<Dialogue>().SkipTo(2);
		}

		// Each frame closes a share of the gap equal to the frame time, so the fade takes a few
		// seconds.
		color = Mathf.Lerp( color, desired, Time.deltaTime );

		foreach ( Material m in materials )
        {
			m.color = Color.white * color;
		}
	}
}
