/*
 * Fades a black overlay out while this rigidbody moves slower than 5 and toward black when it
 * moves faster, loading scene 3 once alpha passes 0.95.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{
    public Image Overlay;

    protected void Update()
    {
        if (GetComponent<Rigidbody>().velocity.magnitude < 5)
        {
            alpha = Mathf.Lerp(alpha, 0, Time.deltaTime / 0.5f);
        }
        else
        {
            alpha = Mathf.Lerp(alpha, 1, Time.deltaTime / 3.0f);

            if (alpha > .95f)
            {
                Application.LoadLevel(3);
            }
        }
        
        Overlay.color = Color.black * alpha;
    }

    private float alpha = 2f;
}
