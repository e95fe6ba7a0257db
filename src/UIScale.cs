/*
 * Sizes the RectTransform to a 16:9 box as tall as the screen.
 */
using UnityEngine;

public class UIScale : MonoBehaviour {
    protected void Awake()
    {
        GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.height * 16f / 9f, Screen.height);
    }
}
