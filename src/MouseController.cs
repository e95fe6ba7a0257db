/*
 * Places this object each frame at the world point under the mouse. The point is drawn toward the
 * viewport centre to at most 0.4 of the viewport, at a depth equal to the camera's distance from z
 * = 0.
 */
using UnityEngine;

public class MouseController : MonoBehaviour
{
	public Transform Target;

	protected void Update()
	{
		const float Maximum = 0.4f;

		Vector2 center = new Vector2(0.5f, 0.5f);
		Vector2 mouse = Input.mousePosition;
		mouse.x /= Screen.width;
		mouse.y /= Screen.height;
		mouse -= center;

		float strength = mouse.magnitude;

		if (strength > Maximum)
			strength = Maximum;

		Vector3 point = center + mouse.normalized * strength;
		point.z = -Camera.main.transform.position.z;
		point = Camera.main.ViewportToWorldPoint(point);

		transform.position = point;
	}
}
