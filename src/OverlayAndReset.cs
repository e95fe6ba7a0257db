/*
 * Reads mouse-button chords each frame to fade a black overlay and then reset, reload or quit.
 * Holding all three buttons for three seconds sets the static Reset flag and loads scene 1, whose
 * Awake then deletes all prefs. Holding the right button alone for two seconds loads scene 2.
 * Holding the middle button alone for one second quits in scene 1 and loads scene 1 anywhere else.
 * Every loading path fires SaveRigidbody.Event first.
 */
using UnityEngine;
using UnityEngine.UI;

public class OverlayAndReset : MonoBehaviour
{
    public Image Overlay;
    public bool Lerp;

    public static bool Reset = false;

    protected void Awake()
    {
        if (Reset)
        {
            Prefs.DeleteAll();
            Reset = false;
        }
    }

    protected void Update()
    {
        if (Input.GetKey(KeyCode.Mouse0) && Input.GetKey(KeyCode.Mouse1) && Input.GetKey(KeyCode.Mouse2))
        {
            time += Time.deltaTime / 3f;
            alpha = time;
            Overlay.color = Color.black * alpha;

            if (time > 1)
            {
                Reset = true;

                if (SaveRigidbody.Event != null)
                {
                    SaveRigidbody.Event();
                }

                Application.LoadLevel(1);
            }
        }
        else if (!Input.GetKey(KeyCode.Mouse0) && Input.GetKey(KeyCode.Mouse1) && !Input.GetKey(KeyCode.Mouse2))
        {
            time += Time.deltaTime;
            // The alpha stays negative for the first second, so the overlay darkens only during
            // the second second.
            alpha = (time - 1);
            Overlay.color = Color.black * alpha;

            if (time > 2)
            {
                if (SaveRigidbody.Event != null)
                {
                    SaveRigidbody.Event();
                }

                Application.LoadLevel(2);
            }
        }
        else if (!Input.GetKey(KeyCode.Mouse0) && !Input.GetKey(KeyCode.Mouse1) && Input.GetKey(KeyCode.Mouse2))
        {
            time += Time.deltaTime;
            alpha = time;
            Overlay.color = Color.black * alpha;

            if (time > 1)
            {
                if (Application.loadedLevel == 1)
                {
                    Application.Quit();
                    return;
                }

                Reset = false;

                if (SaveRigidbody.Event != null)
                {
                    SaveRigidbody.Event();
                }

                Application.LoadLevel(1);
            }
        }
        else
        {
            if (Lerp)
            {
                alpha = Mathf.Lerp(alpha, 0, Time.deltaTime / 0.5f);
                Overlay.color = Color.black * alpha;
            }

            // Any combination not matched above resets the timer and, when Lerp is set, fades the
            // overlay out.
            time = .0f;
        }
    }

    private float time;
    private float alpha = 2f;
}
