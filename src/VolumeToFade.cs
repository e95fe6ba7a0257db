/*
 * Volume is one minus the Source image's alpha, so alpha 0.25 gives 0.75.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeToFade : MonoBehaviour {
    public Image Source;
    protected void Update()
    {
        GetComponent<AudioSource>().volume = 1f - this.Source.color.a;
    }
}
