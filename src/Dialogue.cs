/*
 * Steps a UI Text through lines grouped into parts each time Next is called, and moves the text
 * alpha toward a target each frame. The current part index is stored under the component's Guid
 * through Prefs. Finishing a part clears the text, may advance to the next part, and fires
 * SaveRigidbody.Event and the part's UnityEvent.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Dialogue : UniqueGuid
{
    protected void Awake()
    {
        if (SaveDialogue)
        {
            currentPart = Prefs.Load(Guid + ".currentPart", 0, false);
        }
    }

    protected void LateUpdate()
    {
        // This save runs every frame whether or not SaveDialogue is set.
        Prefs.Save(currentPart, Guid + ".currentPart");

        alpha = Mathf.MoveTowards(alpha, desiredAlpha, Time.deltaTime);

        Target.color = new Color(1, 1, 1, alpha);
    }

    public void SkipTo(int to)
    {
        // SkipTo only moves forward: a lower target is ignored, and a target past the end is
        // clamped to the last part.
        if (currentPart < to)
        {
            currentReplica = 0;
            currentPart = to;
        }

        if (currentPart >= Parts.Length)
        {
            currentPart = Parts.Length - 1;
        }
    }

    public bool Next()
    {
        DialoguePart currentPart = Parts[this.currentPart];

        if (currentPart.IsRandom)
        {
            // A random part shows one randomly picked line. Its alpha starts at 2 and falls by 1
            // per second, so it reaches 0 after two seconds.
            alpha = 2;
            desiredAlpha = 0;
            Set(currentPart.Replicas[UnityEngine.Random.Range(0, currentPart.Replicas.Length)]);
            currentPart.Event.Invoke();
            return false;
        }

        alpha = .0f;
        desiredAlpha = 2;

        if (currentReplica >= currentPart.Replicas.Length)
        {
            Set(string.Empty);
            currentReplica = 0;

            if (currentPart.NextPart)
            {
                this.currentPart++;
            }

            if (SaveRigidbody.Event != null)
            {
                SaveRigidbody.Event();
            }

            currentPart.Event.Invoke();

            return false;
        }

        Set(currentPart.Replicas[currentReplica]);
        currentReplica++;

        // A true result means a line was shown. A false result means the part finished or was
        // random.
        return true;
    }

    public bool Check()
    {
        return Parts[currentPart].IsAutomatic;
    }

    public void Set(string s)
    {
        Target.text = s;
    }

    [Serializable]
    public class DialoguePart
    {
        public string[] Replicas;

        public bool NextPart;
        public bool IsAutomatic;
        public bool IsRandom;
        public bool IsFirst;

        public UnityEvent Event;
    }

    public DialoguePart[] Parts;

    public Text Target;

    public int currentReplica = 0;
    public int currentPart = 0;

    public bool SaveDialogue = true;

    private float alpha = 1f;
    private float desiredAlpha = 1f;
}
