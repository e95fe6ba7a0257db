/*
 * Spins the object by Rotation degrees per second about its local Euler angles.
 */
using UnityEngine;

public class RotateAnim : MonoBehaviour {

	public Vector3 Rotation = Vector3.forward;

	void Update () {
		transform.localEulerAngles += Rotation * Time.deltaTime;
	}
}
