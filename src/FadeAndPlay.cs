/*
 * Plays the intro: it restarts the movie, fades the overlay out, waits until about 2.5 seconds
 * before the movie ends, fades to black and loads scene 1. Video must hold a MovieTexture.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FadeAndPlay : MonoBehaviour
{
    public Image Overlay;
    public RawImage Video;

    private Color c;

    protected IEnumerator Start()
    {
        c = Overlay.color;
        
        (Video.texture as MovieTexture).Stop();
        (Video.texture as MovieTexture).Play();
        
        // Starting at 2 keeps the overlay near full strength for a moment before it visibly fades;
        // multiplying a Color also scales its alpha.
        float alpha = 2;
        
        while (alpha > 0.05f)
        {
            // Aiming below zero lets alpha cross 0.05 in finite time instead of only approaching
            // it; the fade to black likewise aims at 1.1 to pass 0.95.
            alpha = Mathf.Lerp(alpha, -0.1f, Time.deltaTime / 0.5f);
            
            Overlay.color = c * alpha;
            yield return null;
        }
        
        alpha = 0;
        
        Overlay.color = Color.black * alpha;
        
        // The wait is timed so the fade to black finishes close to the end of the movie.
        yield return new WaitForSeconds((Video.texture as MovieTexture).duration - 2.5f);
        
        while (alpha < 0.95f)
        {
            alpha = Mathf.Lerp(alpha, 1.1f, Time.deltaTime / 0.5f);
            
            Overlay.color = Color.black * alpha;
            yield return null;
        }
        alpha = 1;
        
        Overlay.color = Color.black * alpha;
        
        Application.LoadLevel(1);
    }
}
