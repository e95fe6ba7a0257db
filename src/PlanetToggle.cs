/*
 * Space flips a target between 0 and 1, and Amount slides toward it at half a unit per second,
 * then goes to every material's _Amount.
 */
using UnityEngine;

public class PlanetToggle : MonoBehaviour {

	public Material[] Materials;

	public float Amount = 0;

	float desired = 0;

	/// <summary>
	/// Starting at -1 forces the first frame to write the materials.
	/// </summary>
	float last = -1;
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Space)) {
			desired = desired < 0.5f ? 1 : 0;
		}
		Amount = Mathf.MoveTowards(Amount, desired, Time.deltaTime/2);
		if(last != Amount) {
			last = Amount;
			for(int Loop = 0; Loop < Materials.Length; Loop++) {
				Materials[Loop].SetFloat("_Amount", Amount);
			}
		}
	}
}
