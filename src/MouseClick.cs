/*
 * Plays the Mouse clip on the attached AudioSource whenever any of the three mouse buttons is
 * pressed; PlayOneShot lets repeated clicks overlap.
 */
using UnityEngine;

public class MouseClick : MonoBehaviour
{
    public AudioClip Mouse;

    private new AudioSource audio;

    protected void Awake()
	{
        audio = GetComponent<AudioSource>();
	}

    protected void Update()
    {
        if (Input.GetKeyDown(KeyCode.Mouse0) || Input.GetKeyDown(KeyCode.Mouse1) || Input.GetKeyDown(KeyCode.Mouse2))
        {
            audio.PlayOneShot(Mouse);
        }
    }
}
