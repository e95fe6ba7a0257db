using UnityEngine;
using Xunit;

// The stand-in's state is static, so the tests run one at a time and each class starts anew.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Scene
{
    protected Scene()
    {
        Engine.Reset();
        Game.CurrentActiveQuest = 0;
        SaveRigidbody.Event = null;
        OverlayAndReset.Reset = false;
        PlayerPrefs.DeleteAll();
    }

    // A new object at a position, under an optional parent, with its first component.
    protected static T Add<T>(string name, Vector3 position = default, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = position;
        return go.AddComponent<T>();
    }

    // A sphere collider of the stand-in on the component's object.
    protected static Collider Sphere(Component c, float radius, bool trigger = false, string tag = "Untagged")
    {
        var collider = c.gameObject.AddComponent<Collider>();
        collider.radius = radius;
        collider.isTrigger = trigger;
        c.tag = tag;
        return collider;
    }
}
