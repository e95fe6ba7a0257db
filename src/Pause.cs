/*
 * While IsPaused is set, each frame turns off camera following and flight control, then eases the
 * camera toward a point five units below the player and turns it to face the player.
 */
using UnityEngine;

public class Pause : MonoBehaviour {
	public Camera Camera;
	public FlyingController Player;
	public bool IsPaused = true;
	void Update () {
		if(IsPaused) {
			// A huge physics step makes fixed-step physics effectively stop advancing while
			// paused.
			Time.fixedDeltaTime = float.MaxValue;
			Camera.GetComponent<CameraFollow>().enabled = false;
			Player.GetComponent<FlyingController>().enabled = false;
			Camera.transform.position = Vector3.Lerp(Camera.transform.position, Player.transform.position - Player.transform.up*5, Time.deltaTime);
			Camera.transform.rotation = Quaternion.Slerp(Camera.transform.rotation, Quaternion.LookRotation(Player.transform.position - Camera.transform.position), Time.deltaTime);
		}
	}
}
