/*
 * Melts the icebergs in three steps, one for each heated meteorite that enters its trigger. On the
 * third it plays a sound, moves the parent dialogue to part 2 and lets the tap fall free. The hit
 * count is saved, t trails CurrentCount / 3, and Curve turns t into a scale factor applied to
 * every iceberg from the first iceberg's starting scale.
 */
using UnityEngine;

public class IcePlanet : MonoBehaviour
{
    public Transform[] Icebergs;
    public AnimationCurve Curve;

    public Rigidbody Tap;

    public float t;

    public float Duration = 0.5f;

    public int CurrentCount;

    Vector3 defaultScale;

    protected void Awake()
    {
        defaultScale = Icebergs[0].localScale;

        CurrentCount = Prefs.Load("IcePlanet.CurrentCount", 0);

        if (CurrentCount >= 3)
        {
            t = 1.0f;

            for (int i = 0; i < Icebergs.Length; i++)
            {
                Icebergs[i].localScale = defaultScale * Curve.Evaluate(t);
            }

            enabled = false;
        }
    }

    protected void OnTriggerEnter(Collider c)
    {
        if (CurrentCount >= 3)
        {
            return;
        }

        if (false == c.CompareTag("Meteorite"))
        {
            return;
        }

        Prefs.Save(++CurrentCount, "IcePlanet.CurrentCount");

        c.GetComponent<IcePlanetMeteorite>().IsHeated = false;
        c.GetComponent<Rigidbody>().isKinematic = true;
        // Cooling, freezing and untagging the meteorite keeps the same one from counting twice.
        c.tag = "Untagged";

        if (CurrentCount >= 3)
        {
            GetComponent<AudioSource>().Play();

            transform.parent.GetComponent<Dialogue>().SkipTo(2);

            Tap.isKinematic = false;
        }
    }

    protected void Update()
    {
        // With Duration 0.5, t moves up to 2 per second, so each third takes about 0.17 seconds.
        t = Mathf.MoveTowards(t, CurrentCount / 3f, Time.deltaTime / Duration);
        t = Mathf.Clamp01(t);

        for (int i = 0; i < Icebergs.Length; i++)
        {
            Icebergs[i].localScale = defaultScale * Curve.Evaluate(t);
        }

        // This is reached only after the third hit, since two hits stop t at 0.67; trigger
        // messages still reach the script while it is disabled.
        if (t >= 0.95)
        {
            enabled = false;
        }
    }
}
