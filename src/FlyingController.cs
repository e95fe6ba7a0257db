/*
 * Pulls the player, or a body it has latched onto, toward the Mouse transform with speed-capped
 * forces, and runs planet dialogue. Entering a trigger tagged "Planet" stores the planet and its
 * Dialogue. A left click latches onto a non-kinematic rigidbody under the cursor: the player is
 * parented to it, made kinematic and its colliders are disabled. Releasing reverses all three.
 */
using UnityEngine;

public class FlyingController : MonoBehaviour
{
	public Transform Mouse;
	public float Speed = 50f;
	public float Acceleration = 20f;
	public float AttachDistance = 3f;
	public float AttachForce = 10f;

	/// <summary>
	/// Both setters recompute isKinematic from both flags, so clearing one flag leaves the body
	/// kinematic while the other is still set.
	/// </summary>
	public bool InDialogue
	{
		get { return inDialogue; }
		set { inDialogue = value; rigidbody.isKinematic = value || isFrozen; }
	}

	public bool IsFrozen
	{
		get { return isFrozen; }
		set { isFrozen = value; rigidbody.isKinematic = value || inDialogue; }
	}

	public Transform CurrentPlanet;
	
	private new Rigidbody rigidbody;
	private Rigidbody attachedBody;
	private Collider[] colliders;
	private Dialogue currentDialogue;
	private bool isFrozen;
	private bool inDialogue;

	protected void Start()
	{
		rigidbody = GetComponent<Rigidbody>();
		colliders = GetComponentsInChildren<Collider>();
		rigidbody.isKinematic = false;
	}

	protected void Update()
	{
		if (currentDialogue)
		{
			// Dialogue starts by itself once Check passes, and a right click advances it. The
			// value returned by Next decides whether dialogue mode stays on.
			if (currentDialogue.Check() && !InDialogue)
				InDialogue = currentDialogue.Next();

			if (Input.GetKeyDown(KeyCode.Mouse1))
				InDialogue = currentDialogue.Next();
		}


		if (InDialogue || IsFrozen)
		{
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.identity, Time.deltaTime * 2f);
		}
		else
		{
			if (!attachedBody)
			{
				// Keeps the free player on the z = 0 plane and grows its scale back to 1 after it
				// was shrunk while latched.
				var p = transform.position;
				p.z = 0f;
				transform.position = p;
				transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, Time.deltaTime / 0.5f);

				UpdateRotation();

				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				var hits = Physics.RaycastAll(ray);

				foreach (var h in hits)
				{
					// A Wall hit clears any latch and ends the loop, so hits later in the array
					// can't be grabbed this frame.
					if (h.collider.gameObject.layer == LayerMask.NameToLayer("Wall"))
					{
						attachedBody = null;
						rigidbody.isKinematic = false;
						transform.parent = null;

						foreach (var c in colliders)
							c.enabled = true;
						break;
					}

					Rigidbody hit = h.rigidbody;

					if (hit != null && hit != rigidbody && !hit.isKinematic && Input.GetMouseButtonDown(0))
					{
						attachedBody = hit;
						rigidbody.isKinematic = true;
						transform.parent = attachedBody.transform;

						foreach (var c in colliders)
							c.enabled = false;
					}
				}

			}
			else
			{
				// The local offset eases toward (0.1, 0.1, 0.1), and scale follows its squared
				// length. At rest, 0.03 / 3 + 0.1 = 0.11. At 3 units away, 9 / 3 + 0.1 clamps to
				// 1.
				transform.localPosition = Vector3.Lerp(transform.localPosition, Vector3.one * 0.1f, Time.deltaTime / 0.2f);
				transform.localScale = Mathf.Clamp01(transform.localPosition.sqrMagnitude / 3f + 0.1f) * Vector3.one;

				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(attachedBody.transform.position - transform.position, Vector3.forward), Time.deltaTime / 0.2f);

				if (Input.GetMouseButtonDown(0))
				{
					attachedBody = null;
					transform.parent = null;
					rigidbody.isKinematic = false;

					foreach (var c in colliders)
						c.enabled = true;
				}

				return;
			}
		}
	}

	private void UpdateRotation()
	{
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(Mouse.position - transform.position, Vector3.forward), Time.deltaTime * 2f);
	}

	protected void FixedUpdate()
	{
		if (InDialogue || IsFrozen)
			return;

		Rigidbody active = attachedBody ?? rigidbody;

		Vector3 delta = Mouse.position - active.position;
		// Force grows linearly with distance. At 5 units with Acceleration 20, the force is 100.
		float strength = delta.magnitude;

		if (float.IsNaN(strength))
			strength = 1f;

		active.AddForce(delta.normalized * strength * Acceleration);

		Vector3 v = active.velocity;

		if (v.magnitude > Speed)
			active.velocity = v.normalized * Speed;
	}

	protected void OnTriggerEnter(Collider c)
	{
		if (c.CompareTag("Planet"))
		{
			CurrentPlanet = c.transform;
			currentDialogue = CurrentPlanet.GetComponent<Dialogue>();
		}
	}

	protected void OnTriggerExit(Collider c)
	{
		// Only the stored planet clears, and only outside dialogue, so the conversation and camera
		// focus hold while talking.
		if (c.CompareTag("Planet") && c.transform == CurrentPlanet && !InDialogue)
		{
			CurrentPlanet = null;
			currentDialogue = null;
		}
	}
}
