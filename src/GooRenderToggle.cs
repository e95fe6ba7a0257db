/*
 * Pressing F1 switches between showing this object's renderer with layer 8 hidden, and hiding the
 * renderer while every layer is drawn.
 */
using UnityEngine;

public class GooRenderToggle : MonoBehaviour {
    private new Renderer renderer;
    private bool isToggled = true;

    protected void Awake()
    {
        renderer = GetComponent<Renderer>();
    }

    protected void Update()
    {
        if (Input.GetKeyDown(KeyCode.F1)) {
            this.renderer.enabled = !this.renderer.enabled;
            // The mask ~(1 << 8) clears only bit 8.
            Camera.main.cullingMask = this.renderer.enabled ? ~(1 << 8) : ~0;
        }
    }
}
