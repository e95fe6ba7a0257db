/*
 * Counter that fires Event whenever Set makes Current equal Desired. Increment and Decrement go
 * through Set, so reaching Desired again fires again.
 */
using UnityEngine;
using UnityEngine.Events;

public class CounterEvent : EventBase
{
    public UnityEvent Event;
    public int Current;
    public int Desired = 1;

    public void Increment()
    {
        Set(++Current);
    }

    public void Decrement()
    {
        Set(--Current);
    }

    public void Set(int n)
    {
        Current = n;

        if (Current == Desired)
            Event.Invoke();
    }
}
