/*
 * Stand-in for the game engine (not the engine itself): objects, components and the transform
 * hierarchy that the game's scripts use, written from what the scripts call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int nextId;

        private int id = ++nextId;
        private string objectName = string.Empty;

        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public int GetInstanceID() { return id; }

        public static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null))
            {
                Engine.Destroying.Add(obj);
            }
        }

        // At once; the game calls it for textures alone, which have no components or messages.
        public static void DestroyImmediate(Object obj)
        {
            // Only sets the flag: a GameObject's components and children keep theirs and stay in
            // the hierarchy. Unity destroys them with it.
            obj.destroyed = true;
        }

        public static Object Instantiate(Object original)
        {
            // A shallow copy: a cloned GameObject shares its components list, and so its
            // transform, with the original. The copy is also not added to Engine.Objects as the
            // constructor does. Unity copies the whole object with its components and children.
            var copy = (Object)original.MemberwiseClone();
            copy.id = ++nextId;
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Live<T>().FirstOrDefault();
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return id; }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Engine.Objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public T GetComponent<T>() where T : class
        {
            return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        }

        // A component added from code gets empty events, arrays and lists where the engine's
        // serializer would give them.
        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T), true);

            for (var type = typeof(T); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
            {
                foreach (var field in type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    var t = field.FieldType;

                    if (field.GetValue(component) == null && (t == typeof(Events.UnityEvent) || t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))))
                    {
                        field.SetValue(component, t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t));
                    }
                }
            }

            if (component is RectTransform)
            {
                // Only the old transform's local position, rotation and scale carry over to the
                // new RectTransform. The parent and children links stay with the old transform,
                // whereas Unity keeps the hierarchy on the replacement.
                var old = transform;
                components[0] = component;
                component.gameObject = this;
                ((Transform)(object)component).Adopt(old);
                return component;
            }

            Attach(component);

            if (component is MonoBehaviour)
            {
                // Awake is not called here; the behaviour only goes into Engine.Waking. Unity
                // calls Awake before AddComponent returns on an active object.
                Engine.Waking.Add(component as MonoBehaviour);
            }

            return component;
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        internal void SendMessage(string message, object argument)
        {
            foreach (var behaviour in components.Where(c => !c.destroyed).OfType<MonoBehaviour>().ToList())
            {
                Engine.Send(behaviour, message, argument);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform
        {
            get
            {
                if (destroyed)
                {
                    throw new MissingReferenceException("The " + GetType().Name + " has been destroyed.");
                }

                return gameObject.transform;
            }
        }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public bool CompareTag(string tag) { return gameObject.tag == tag; }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

        public T[] GetComponentsInChildren<T>() where T : class
        {
            var found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        private static void Collect<T>(Transform t, List<T> found) where T : class
        {
            found.AddRange(t.gameObject.components.Where(c => !c.destroyed).OfType<T>());

            foreach (var child in t.children)
            {
                Collect(child, found);
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { Owner = this, Routine = routine, Frame = Engine.FrameCount };
            Engine.Coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal int Frame;
        internal float WaitUntil;
        internal bool Done;

        internal void Advance()
        {
            Done = !Routine.MoveNext();

            if (!Done && Routine.Current is WaitForSeconds)
            {
                WaitUntil = Time.time + ((WaitForSeconds)Routine.Current).Seconds;
            }
        }
    }

    public class WaitForSeconds
    {
        internal float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal void Adopt(Transform old)
        {
            localPosition = old.localPosition;
            localRotation = old.localRotation;
            localScale = old.localScale;
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;

                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }

                parentTransform = value;

                if (value != null)
                {
                    value.children.Add(this);
                }

                // World position and rotation are kept, but localScale is left as it is, so the
                // world scale follows the new parent. Unity's parent setter also keeps the world
                // scale as far as it can.
                position = p;
                rotation = r;
            }
        }

        public Transform root { get { return parent == null ? this : parent.root; } }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : parent.rotation.inverse * value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        internal Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }

        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            p = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parent == null ? p : parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            p = localRotation.inverse * ((parent == null ? p : parent.InverseTransformPoint(p)) - localPosition);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }

        public void LookAt(Transform target)
        {
            rotation = Quaternion.LookRotation(target.position - position);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class ExecuteInEditMode : Attribute { }
    public class HideInInspector : Attribute { }
    public class DisallowMultipleComponent : Attribute { }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
