/*
 * Each frame pushes the cloth with a fixed-strength acceleration pointing from Pivot toward
 * Target. It is skipped while Target is unset.
 */
using UnityEngine;

public class ClothPivot : MonoBehaviour
{
	public Transform Target;
	public Transform Pivot;
	public float Force = 10f;
	private Cloth cloth;

	protected void Start()
	{
		cloth = GetComponent<Cloth>();
	}

	protected void Update()
	{
		if (Target)
		{
			cloth.externalAcceleration = (Target.position - Pivot.position).normalized * Force;
		}
	}
}
