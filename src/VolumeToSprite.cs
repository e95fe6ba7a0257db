/*
 * Volume tracks one minus the Source sprite's alpha, so an opaque sprite means silence.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeToSprite : MonoBehaviour
{
    public SpriteRenderer Source;
    protected void Update()
    {
        GetComponent<AudioSource>().volume = 1f - this.Source.color.a;
    }
}
