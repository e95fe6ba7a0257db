/*
 * Shows a sprite that points toward Target while Target is off screen or behind the main camera,
 * and hides the sprite otherwise. Each frame, the target's screen point is taken relative to the
 * screen centre and its angle is found. The sprite is then placed where that direction meets a
 * rectangle of Margin times half the screen. That point is scaled into the camera frustum at the
 * indicator's own local depth.
 */
using UnityEngine;
using UnityEngine.UI;

public class OffscreenIndicator : MonoBehaviour {
    public Transform Target = null;
	private SpriteRenderer imageComponent;
	public float Margin = 0.9f;

    protected void Awake()
    {
		this.imageComponent = this.GetComponent<SpriteRenderer>();
    }

    protected void Update()
    {
		var screenPos = Camera.main.WorldToScreenPoint(this.Target.position);

		bool onScreen = screenPos.z > 0f 
            && screenPos.x > 0f 
            && screenPos.x < Screen.width 
            && screenPos.y > 0f 
            && screenPos.y < Screen.height;

		if (onScreen) {
            this.imageComponent.enabled = false;
        } else {
            this.imageComponent.enabled = true;

            if (screenPos.z < 0f) {
                // A target behind the camera projects with negative z, and negating the point
                // makes z positive.
                screenPos *= -1f;
            }
			var screenCenter = new Vector3(Screen.width, Screen.height, 0) / 2;
			var screenBounds = screenCenter * Margin;
			screenPos -= screenCenter;
			float angle = Mathf.Atan2(screenPos.y, screenPos.x) - (90f * Mathf.Deg2Rad);
			float slope = 1 / Mathf.Tan(angle);
			screenPos = Mathf.Cos(angle) > 0 
                ? new Vector3(screenBounds.y / slope, screenBounds.y, 0) 
                : new Vector3(-screenBounds.y / slope, -screenBounds.y, 0);

			// The point is first put on the top or bottom edge, and moved to the side edge if it
			// overshoots it.
			if (screenPos.x > screenBounds.x) {
				screenPos = new Vector3(screenBounds.x, screenBounds.x * slope, 0);
			}
			else if (screenPos.x < -screenBounds.x) {
				screenPos = new Vector3(-screenBounds.x, -screenBounds.x * slope, 0);
			}

			screenPos.x *= -1;
			screenPos.z = this.transform.localPosition.z;
			// At depth z, the frustum height is 2·z·tan(fov/2), because fieldOfView is in vertical
			// degrees.
			var screenFrustumHeight = Mathf.Tan(Camera.main.fieldOfView / 360f * Mathf.PI) * screenPos.z * 2;
			var screenFrustumWidth = screenFrustumHeight * Camera.main.aspect;

			screenPos.x /= Screen.width;
			screenPos.y /= Screen.height;
			screenPos.x *= screenFrustumWidth;
			screenPos.y *= screenFrustumHeight;

            this.transform.localPosition = screenPos;
            this.transform.localRotation = Quaternion.Euler(0, 0, angle * Mathf.Rad2Deg);
        }
    }
}
