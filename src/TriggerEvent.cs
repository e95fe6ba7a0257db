/*
 * Forwards trigger enter, stay and exit to UnityEvents. An empty Tag accepts every collider;
 * otherwise only colliders with that tag fire.
 */
using UnityEngine;
using UnityEngine.Events;

[AddComponentMenu("")]
public class TriggerEvent : EventBase
{
    public UnityEvent Enter;
    public UnityEvent Stay;
    public UnityEvent Exit;
    public string Tag = string.Empty;

    protected void OnTriggerEnter(Collider c)
    {
        if (!string.IsNullOrEmpty(Tag) && !c.CompareTag(Tag)) return;
        Enter.Invoke();
    }

    /// <summary>
    /// Fires once per physics step for each matching collider inside, so two overlapping colliders
    /// invoke Stay twice.
    /// </summary>
    protected void OnTriggerStay(Collider c)
    {
        if (!string.IsNullOrEmpty(Tag) && !c.CompareTag(Tag))
            return;

        Stay.Invoke();
    }

    protected void OnTriggerExit(Collider c)
    {
        if (!string.IsNullOrEmpty(Tag) && !c.CompareTag(Tag)) return;
        Exit.Invoke();
    }
}
