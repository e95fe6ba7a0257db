/*
 * Moves a physics-driven camera toward a followed transform and sets its depth from a
 * scroll-controlled zoom. LateUpdate changes only z, from the zoom. FixedUpdate pushes the
 * rigidbody with a force toward the target, blended toward the player's planet when there is one.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	public Transform Target;
	public FlyingController Player;
	public float Velocity = 3f;
	public float MinZoom = 25f;
	public float MaxZoom = 250f;

	private Rigidbody rigidbody;
	private float zoom;
	private float focusRatio;
	private float desiredZoom = 0.5f;

	protected void Awake()
	{
		rigidbody = GetComponent<Rigidbody>();

		transform.position = Target.position;
	}

	protected void LateUpdate()
	{
		desiredZoom -= Input.GetAxisRaw("Mouse ScrollWheel");
		desiredZoom = Mathf.Clamp01(desiredZoom);

		// During dialogue the zoom eases toward 1, which is the MaxZoom end.
		zoom = Mathf.Lerp(zoom, Player.InDialogue ? 1f : desiredZoom, Time.deltaTime * 2f);

		var p = transform.position;
		p.z = -Mathf.Lerp(MinZoom, MaxZoom, zoom);
		transform.position = p;
	}

	protected void FixedUpdate()
	{
		var p = Target.position;

		if (Player.CurrentPlanet)
		{
			float distance = (Player.CurrentPlanet.position - Target.position).magnitude;
			// At distance 40, 20/40 = 0.5, so the focus point sits halfway to the planet. Within
			// 20 units the ratio clamps to 1.
			focusRatio = Mathf.Lerp(focusRatio, Player.InDialogue ? 1f : Mathf.Clamp01(20f / distance), Time.deltaTime / 0.5f);

			var target = Player.CurrentPlanet.position;
			p = (1f - focusRatio) * p + focusRatio * target;
		}

		rigidbody.AddForce((p - rigidbody.position) * Velocity);
	}
}
