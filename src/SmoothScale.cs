/*
 * Eases local scale from From toward To as an internal fraction chases Percentage, which Set
 * changes.
 */
using UnityEngine;

public class SmoothScale : MonoBehaviour {
	public float Percentage = 0;
	float percentage = 0;
	public Vector3 From  = Vector3.one;
	public Vector3 To  = Vector3.zero;
	public float Duration = 0.5f;

	public void Set(float n) {
		Percentage = n;
	}

	// Update is called once per frame
	void Update () {
		// Lerping by deltaTime/Duration eases gradually and does not land exactly after Duration.
		percentage = Mathf.Lerp(percentage, Percentage, Time.deltaTime/Duration);
		transform.localScale = Vector3.Lerp(From, To, percentage);
	}
}
