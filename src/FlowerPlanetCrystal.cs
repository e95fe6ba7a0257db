/*
 * Brightens with closeness: white scaled by 15 divided by the Moon–Target distance, so 15 units
 * gives full white and 30 gives half. InverseDistance is public so the flowers can read it.
 */
using UnityEngine;

public class FlowerPlanetCrystal : MonoBehaviour 
{
    public Transform Moon;
    public Transform Target;
    public float InverseDistance;

	private Material material;

	protected void Awake()
    {
		material = GetComponent<MeshRenderer>().material;
	}

	protected void Update()
    {
        // A distance of zero gives infinity.
        InverseDistance = 1f / (Moon.position - Target.position).magnitude;

		material.color = Color.white * InverseDistance * 15f;
	}
}
