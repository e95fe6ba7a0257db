/*
 * Persists a rigidbody's pose, velocities and kinematic flag under its Guid. Awake restores the
 * saved state, or the current state when none is stored, and subscribes Save to the static Event,
 * so one call of Event saves every live instance. OnDestroy unsubscribes so destroyed objects are
 * no longer saved.
 */
using UnityEngine;

public class SaveRigidbody : UniqueGuid
{
    public static System.Action Event;

    private Rigidbody rigidbody;

    private Data data;

    protected void Awake()
    {
        // Starting from an empty delegate lets Event be called with no subscribers; being static,
        // it persists across scene loads.
        if (Event == null)
        {
            Event = () => { };
        }

        rigidbody = GetComponent<Rigidbody>();

        data = Prefs.Load(Guid, new Data(rigidbody));

        data.Apply(rigidbody);

        Event += Save;
    }

    protected void OnDestroy()
    {
        Event -= Save;
    }

    private void Save()
    {
        // data is a field, so Refresh updates the stored struct in place before it is written.
        data.Refresh(rigidbody);

        Prefs.Save(data, Guid);
    }

    public struct Data
    {
        public Vector3 Position;
        public Quaternion Rotation;
        public Vector3 Velocity;
        public Vector3 Angular;
        public bool Kinematic;

        public Data(Rigidbody rigidbody)
        {
            Position = rigidbody.position;
            Rotation = rigidbody.rotation;
            Velocity = rigidbody.velocity;
            Angular = rigidbody.angularVelocity;
            Kinematic = rigidbody.isKinematic;
        }

        public void Apply(Rigidbody rigidbody)
        {
            rigidbody.position = Position;
            rigidbody.rotation = Rotation;
            rigidbody.velocity = Velocity;
            rigidbody.angularVelocity = Angular;
            rigidbody.isKinematic = Kinematic;
        }

        public void Refresh(Rigidbody rigidbody)
        {
            // A NaN position keeps the previously stored position.
            if (!float.IsNaN(rigidbody.position.x) && !float.IsNaN(rigidbody.position.y) && !float.IsNaN(rigidbody.position.z))
            {
                Position = rigidbody.transform.position;
            }

            Rotation = rigidbody.rotation;
            Velocity = rigidbody.velocity;
            Angular = rigidbody.angularVelocity;
            Kinematic = rigidbody.isKinematic;
        }
    }
}
