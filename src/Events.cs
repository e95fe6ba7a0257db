/*
 * Holds a list of UnityEvents and a list of entries, each wrapping an EventBase component with a
 * visibility flag. Only one is allowed per GameObject.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[DisallowMultipleComponent]
public class Events : MonoBehaviour
{
	public List<UnityEvent> TempEvents;
    public List<Base> Bases = new List<Base>();

    [System.Serializable]
    public class Base
    {
        public Base(EventBase script)
        {
            Script = script;
        }

        public EventBase Script;
        public bool IsVisible = true;
    }
}
