/*
 * Stand-in for the game engine (not the engine itself): plain physics for the game's scripts.
 * Bodies move by their velocity, forces and drag change it, colliders are spheres whose overlaps
 * send the trigger, collision and mouse messages; there is no collision response.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
        VelocityChange
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public float mass = 1;
        public float drag;

        internal Vector3 force;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        // Force and Acceleration act over the physics step, Impulse and VelocityChange at once; only
        // Acceleration and VelocityChange ignore the mass.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: this.force += force; break;
                case ForceMode.Acceleration: this.force += force * mass; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;

        // The stand-in's own: every collider is a sphere of this radius, scaled by its transform.
        public float radius = 0.5f;

        internal float worldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var body = t.GetComponent<Rigidbody>();

                    if (body != null)
                    {
                        return body;
                    }
                }

                return null;
            }
        }
    }

    public class Collision
    {
        public Collider collider;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;

        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    public static class LayerMask
    {
        // Filled by the host with the game's layer names.
        public static readonly Dictionary<string, int> Layers = new Dictionary<string, int>();

        public static int NameToLayer(string layerName)
        {
            int layer;
            return layerName == "Default" ? 0 : Layers.TryGetValue(layerName, out layer) ? layer : -1;
        }
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        private static Collider hovered;

        internal static void Clear()
        {
            touching.Clear();
            hovered = null;
        }

        internal static void Simulate(float step)
        {
            foreach (var body in Engine.Live<Rigidbody>())
            {
                if (!body.isKinematic)
                {
                    // No gravity is added in this step. In Unity a rigidbody falls by default.
                    body.velocity += body.force / body.mass * step;
                    body.velocity *= Mathf.Max(0, 1 - body.drag * step);
                    body.position += body.velocity * step;
                }

                body.force = Vector3.zero;
            }

            var colliders = Engine.Live<Collider>().Where(c => c.enabled).OrderBy(c => c.GetInstanceID()).ToList();
            var bodies = colliders.Select(c => c.attachedRigidbody).ToList();
            var now = new HashSet<(Collider, Collider)>();

            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];

                    if ((ra != null || rb != null) && ra != rb && (a.transform.position - b.transform.position).magnitude < a.worldRadius + b.worldRadius)
                    {
                        now.Add((a, b));
                    }
                }
            }

            foreach (var pair in now)
            {
                Message(pair.Item1, pair.Item2, touching.Contains(pair) ? "Stay" : "Enter");
            }

            foreach (var pair in touching.Where(p => !now.Contains(p) && p.Item1 && p.Item2).ToList())
            {
                Message(pair.Item1, pair.Item2, "Exit");
            }

            touching = now;
        }

        private static void Message(Collider a, Collider b, string kind)
        {
            bool trigger = a.isTrigger || b.isTrigger;

            // Solid contacts get only OnCollisionEnter here. Unity also sends OnCollisionStay and
            // OnCollisionExit.
            if (trigger || kind == "Enter")
            {
                Deliver(a, b, trigger ? "OnTrigger" + kind : "OnCollisionEnter");
                Deliver(b, a, trigger ? "OnTrigger" + kind : "OnCollisionEnter");
            }
        }

        // A message goes to the collider's object and to its rigidbody's object when that is another.
        private static void Deliver(Collider self, Collider other, string message)
        {
            object argument = message == "OnCollisionEnter" ? new Collision { collider = other } : (object)other;
            self.gameObject.SendMessage(message, argument);

            var body = self.attachedRigidbody;

            if (body != null && body.gameObject != self.gameObject)
            {
                body.gameObject.SendMessage(message, argument);
            }
        }

        private static IEnumerable<RaycastHit> Hits(Vector3 origin, Vector3 direction, float distance)
        {
            direction = direction.normalized;

            // Layers are not checked. Unity's default raycast skips the Ignore Raycast layer.
            foreach (var c in Engine.Live<Collider>().Where(c => c.enabled))
            {
                Vector3 offset = c.transform.position - origin;
                float b = Vector3.Dot(offset, direction);
                float disc = b * b - offset.sqrMagnitude + c.worldRadius * c.worldRadius;
                float t = disc < 0 ? -1 : b - (float)Math.Sqrt(disc);

                if (t >= 0 && t <= distance)
                {
                    yield return new RaycastHit { collider = c, distance = t };
                }
            }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return Hits(origin, direction, maxDistance).Any();
        }

        public static RaycastHit[] RaycastAll(Ray ray)
        {
            return Hits(ray.origin, ray.direction, float.MaxValue).ToArray();
        }

        // The collider under the pointer gets OnMouseEnter, OnMouseExit and OnMouseDown.
        internal static void MouseMessages()
        {
            // Unity also sends OnMouseOver, OnMouseUp, OnMouseDrag and OnMouseUpAsButton, none of
            // which come from here.
            Collider over = null;

            if (Camera.main != null)
            {
                over = RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition)).OrderBy(h => h.distance).Select(h => h.collider).FirstOrDefault();
            }

            if (over != hovered)
            {
                if (hovered != null)
                {
                    hovered.gameObject.SendMessage("OnMouseExit", null);
                }

                if (over != null)
                {
                    over.gameObject.SendMessage("OnMouseEnter", null);
                }

                hovered = over;
            }

            if (over != null && Input.GetKeyDown(KeyCode.Mouse0))
            {
                over.gameObject.SendMessage("OnMouseDown", null);
            }
        }
    }
}
