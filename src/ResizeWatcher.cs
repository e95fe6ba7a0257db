/*
 * Toggles fullscreen while the left and right mouse buttons are held without the middle one, and
 * reapplies the resolution whenever the window size or fullscreen state changes. It keeps the
 * monitor resolution from Start and the last applied size.
 */
using UnityEngine;

public class ResizeWatcher : MonoBehaviour
{
    protected void Start()
    {
        startMonitorResolution = Screen.currentResolution;

        screenWidth = Screen.width;
        screenHeight = Screen.height;
        fullScreen = Screen.fullScreen;
    }

    public void Update()
    {
        if (Input.GetKey(KeyCode.Mouse0) && Input.GetKey(KeyCode.Mouse1) && !Input.GetKey(KeyCode.Mouse2))
        {
            // The timer restarts after each toggle, so holding the buttons keeps toggling about
            // once per second.
            if ((timer += Time.deltaTime) > 1f)
            {
                timer = 0f;
                Screen.fullScreen = !Screen.fullScreen;
            }
        }
        else
        {
            timer = 0f;
        }

        if (screenWidth != Screen.width || screenHeight != Screen.height || fullScreen != Screen.fullScreen)
        {
            int width, height;

            if (Screen.fullScreen)
            {
                width = startMonitorResolution.width;
                height = startMonitorResolution.height;
            }
            else if (Screen.width > startMonitorResolution.width || Screen.height > startMonitorResolution.height)
            {
                width = screenWidth;
                height = screenHeight;
            }
            else
            {
                width = Screen.width;
                height = Screen.height;
            }

            screenWidth = width;
            screenHeight = height;

            fullScreen = Screen.fullScreen;

            Screen.SetResolution(screenWidth, screenHeight, fullScreen);
        }
    }

    private int screenWidth;
    private int screenHeight;
    private bool fullScreen;
    private Resolution startMonitorResolution;
    private float timer;
}
