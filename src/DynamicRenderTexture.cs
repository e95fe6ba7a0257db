/*
 * Keeps a camera rendering into a texture that matches its pixel size and shows that texture on
 * this object's shared material, also in edit mode. The texture is recreated when it is missing or
 * when the camera size changes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DynamicRenderTexture : MonoBehaviour
{
    public Camera Camera;

    protected void Awake()
    {
        material = GetComponent<Renderer>().sharedMaterial;
    }

    public void Update()
    {
        if (Camera == null)
        {
            return;
        }

        if (Camera.targetTexture == null || Camera.targetTexture.width != Camera.pixelWidth || Camera.targetTexture.height != Camera.pixelHeight)
        {
            if (Camera.targetTexture != null)
            {
                Camera.targetTexture.Release();
                // The old texture is released and destroyed before it is replaced.
                DestroyImmediate(Camera.targetTexture);
            }

            Camera.targetTexture = new RenderTexture(Camera.pixelWidth, Camera.pixelHeight, 24);

            material.mainTexture = Camera.targetTexture;
        }

        // This rebinds the texture when the material has lost it, even if the size is unchanged.
        if (material.mainTexture == null)
        {
            material.mainTexture = Camera.targetTexture;
        }
    }

    private Material material;
}
