/*
 * Handles a clickable menu item. The overlay fades out from black, a click fades it back to black
 * and loads a scene, and hovering plays the attached animation. The "tutorial" pref, which
 * defaults to true, chooses the scene and is set to false on first use.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    public Image Overlay;

    protected void Update()
    {
        // Once a click starts, the click coroutine controls the overlay and Update leaves it
        // alone.
        if (isLerping)
        {
            return;
        }

        alpha = Mathf.Lerp(alpha, 0, Time.deltaTime / 0.5f);
        Overlay.color = Color.black * alpha;
    }

    protected IEnumerator OnMouseDown()
    {
        isLerping = true;

        float alpha = 0;

        // Lerping toward 1 never reaches it exactly, so the loop stops at 0.99.
        while (alpha < .99f)
        {
            alpha = Mathf.Lerp(alpha, 1, Time.deltaTime / 1.0f);
            Overlay.color = Color.black * alpha;
            yield return null;
        }

        if (Prefs.Load("tutorial", true))
        {
            Prefs.Save(false, "tutorial");
            Application.LoadLevel(2);
            yield return null;
        }

        Application.LoadLevel(3);
    }

    protected void OnMouseEnter()
    {
        GetComponent<Animation>().Play();
    }

    protected void OnMouseExit()
    {
        GetComponent<Animation>().Stop();
    }

    private bool isLerping;

    private float alpha = 2f;
}
