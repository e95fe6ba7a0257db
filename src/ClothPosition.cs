/*
 * After each frame's updates, snaps this object's position to Target.
 */
using UnityEngine;

public class ClothPosition : MonoBehaviour
{
	public Transform Target;

	protected void LateUpdate()
	{
		transform.position = Target.position;
	}
}
