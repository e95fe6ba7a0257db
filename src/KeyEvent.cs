/*
 * Polls Key each frame. OnDown and OnUp fire on the press and release frames, Down fires every
 * frame the key is held, and Up fires every frame it isn't.
 */
using UnityEngine;
using UnityEngine.Events;

[AddComponentMenu("")]
public class KeyEvent : EventBase
{
    public UnityEvent OnDown;
    public UnityEvent Down;
    public UnityEvent OnUp;
    public UnityEvent Up;
    public KeyCode Key;

    protected void Update()
    {
        if (Input.GetKeyDown(Key))
            OnDown.Invoke();

        if (Input.GetKey(Key))
            Down.Invoke();
        else
            Up.Invoke();

        if (Input.GetKeyUp(Key))
            OnUp.Invoke();
    }
}
