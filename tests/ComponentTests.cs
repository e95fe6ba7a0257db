using QuasaTo.Control;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class ComponentTests : Scene
{
    /// <summary>
    /// Shared by every listener made by L; Events compares it with an expected order of firings and
    /// clears it between its two halves.
    /// </summary>
    string log = "";

    /// <summary>
    /// Returns a listener that appends its tag, so the order in which events fired can be read back
    /// from log.
    /// </summary>
    UnityAction L(string s)
    {
        return () => log += s;
    }

    [Fact]
    public void Events()
    {
        var k = Add<KeyEvent>("K");
        var c = k.gameObject.AddComponent<CounterEvent>();
        k.Key = KeyCode.Space;
        // The expected log shows the counter's own event firing on the second press and not again
        // on the third.
        c.Desired = 2;
        c.Event.AddListener(L("!"));
        // Added before the counter's Increment, so on the second press "a" lands in the log ahead
        // of "!".
        k.OnDown.AddListener(L("a"));
        k.OnDown.AddListener(c.Increment);
        k.Down.AddListener(L("b"));
        k.OnUp.AddListener(L("c"));
        k.Up.AddListener(L("d"));
        // Each pass holds Space for two frames, then releases it for one. The expected log per
        // pass is "abbdc": OnDown once, Down on both held frames, then Up before OnUp on release.
        // Pass two adds "!" after "a".
        for (int i = 0; i < 3; i++)
        {
            Input.Held.Add(KeyCode.Space);
            Engine.Run(2);
            Input.Held.Clear();
            Engine.Step();
        }
        Assert.Equal("abbdca!bbdcabbdc", log);

        log = "";
        // Disabled so the key listeners add nothing to the second half of the log.
        k.enabled = false;
        var r = Add<RaycastEvent>("R");
        // A collider one unit forward of the raycast origin; moving it behind at the next step
        // ends the hit, giving the run e, s..., x.
        var w = Add<Collider>("W", Vector3.forward);
        r.Enter.AddListener(L("e"));
        r.Stay.AddListener(L("s"));
        r.Exit.AddListener(L("x"));
        var t = Add<TriggerEvent>("T", Vector3.up * 5);
        // Sphere first tags the trigger Untagged; this chain then sets both its collider tag and
        // the event's Tag filter to "Player".
        Sphere(t, 1, true).tag = t.Tag = "Player";
        t.Enter.AddListener(L("E"));
        t.Stay.AddListener(L("S"));
        t.Exit.AddListener(L("X"));
        // P and Q start left of the trigger and are later sent through it at 60 along x. Only P is
        // tagged Player, so the single E...X run in the pattern means Q's pass must add nothing.
        var p = Add<Rigidbody>("P", new Vector3(-3, 5, 0));
        var q = Add<Rigidbody>("Q", p.position);
        Sphere(p, .5f, false, "Player");
        Sphere(q, .5f);
        Engine.Run(9);
        w.transform.position = Vector3.back;
        Engine.Run(9);
        p.velocity = q.velocity = Vector3.right * 60;
        Engine.Run(9);
        Assert.Matches("^es+xES+X$", log);
    }

    [Fact]
    public void Stored()
    {
        Prefs.Save(3, "i");
        Prefs.Save(Vector3.up, "v");
        Assert.Equal(3, Prefs.Load("i", 0));
        Assert.Equal(Vector3.up, Prefs.Load("v", Vector3.zero));
        Assert.Equal(7, Prefs.Load("m", 7));
        // Delete removes only its key: "i" falls back to 7 while "v" survives until DeleteAll.
        Prefs.Delete("i");
        Assert.Equal(7, Prefs.Load("i", 7));
        Assert.Equal(Vector3.up, Prefs.Load("v", Vector3.zero));
        Prefs.DeleteAll();
        Assert.Equal(Vector3.one, Prefs.Load("v", Vector3.one));
        // For a Vector3 and a Color, the string must deserialize to an equal value, be accepted by
        // CanSerialize like the value itself, and carry the type's name as its marker.
        foreach (var o in new object[] { Vector3.up, new Color(1, 0, 0, .5f) })
        {
            var s = Serializer.Serialize(o);
            Assert.Equal(o, Serializer.Deserialize(s));
            Assert.True(Serializer.CanSerialize(o) && Serializer.CanSerialize(s));
            Assert.Equal(o.GetType().Name, Serializer.GetMarker(s));
        }
        // A Quaternion is refused, and so is a string naming only that type; a string with no
        // marker gives null.
        Assert.False(Serializer.CanSerialize(Quaternion.identity) || Serializer.CanSerialize("Quaternion;"));
        Assert.Null(Serializer.GetMarker("x"));
    }

    [Fact]
    public void Followers()
    {
        // Ten units back and tagged MainCamera so the components below can find it.
        var c = Add<Camera>("C", Vector3.back * 10);
        c.tag = "MainCamera";
        var r = Add<RotateAnim>("R", new Vector3(100, 10, 0));
        r.Rotation = Vector3.forward * 9;
        var l = Add<LookAt>("L");
        l.Target = r.transform;
        var s = Add<SmoothScale>("S");
        s.Set(.5f);
        var o = Add<OffscreenIndicator>("O", Vector3.zero, c.transform);
        var i = o.gameObject.AddComponent<SpriteRenderer>();
        o.Target = r.transform;
        var d = Add<DynamicRenderTexture>("D");
        var m = d.gameObject.AddComponent<MeshRenderer>();
        d.Camera = c;
        // Starts five units above R and parented to it; after the run it must still sit straight
        // above R, between 3 and 7 away.
        var cloud = Add<CloudAnimation>("Cl", r.transform.position + Vector3.up * 5, r.transform);
        var face = Add<LookAtCamera>("F", Vector3.right);
        var fit = Add<ScaleToScreen>("St");
        var ui = Add<RectTransform>("U");
        ui.gameObject.AddComponent<UIScale>();
        var p = Add<ParticleScale>("P", Vector3.zero, Add<Rigidbody2D>("B").transform);
        p.transform.parent.GetComponent<Rigidbody2D>().velocity = new Vector2(20, 0);
        var cp = Add<ClothPosition>("Cp");
        cp.Target = r.transform;
        var pivot = Add<ClothPivot>("Pv");
        var cloth = pivot.gameObject.AddComponent<Cloth>();
        pivot.Target = r.transform;
        pivot.Pivot = pivot.transform;
        pivot.Force = 2;
        Engine.Run(600);
        Assert.InRange(Vector3.Angle(cloud.transform.position - r.transform.position, Vector3.up), 0, .1f);
        Assert.InRange((cloud.transform.position - r.transform.position).magnitude, 3, 7);
        Assert.True(Vector3.Angle(face.transform.forward, c.transform.position - face.transform.position) < .1f);
        // View width at distance 10: 20·tan(30°) ≈ 11.55 high, times 16/9 ≈ 20.53 wide, matching
        // the 1280 x 720 screen the asserts below use.
        Assert.Equal(20 * Mathf.Tan(Mathf.PI / 6) * 16 / 9, fit.transform.localScale.x, 3);
        Assert.Equal(new Vector2(1280, 720), ui.sizeDelta);
        // The parent body moves at 20 along x, and the particle scale is expected to settle at
        // 2.5.
        Assert.Equal(2.5f, p.transform.localScale.x, 3);
        Assert.Equal(r.transform.position, cp.transform.position);
        Assert.Equal(2, cloth.externalAcceleration.magnitude, 3);
        Assert.Equal(90, r.transform.localEulerAngles.z, 1);
        Assert.True(Vector3.Angle(l.transform.forward, r.transform.position) < .1f);
        Assert.Equal(.5f, s.transform.localScale.x, 3);
        Assert.True(i.enabled);
        // The target at (100, 10, 0) is off screen; the indicator is expected at x 1216, 64 pixels
        // inside the right edge.
        Assert.Equal(1216, c.WorldToScreenPoint(o.transform.position).x, 0);
        Assert.Equal(720, c.targetTexture.height);
        Assert.Same(c.targetTexture, m.material.mainTexture);
        // With the target at the origin, in view, one step must hide the indicator sprite and
        // resize the render texture to the new 640 width.
        r.transform.position = Vector3.zero;
        Screen.width = 640;
        Engine.Step();
        Assert.False(i.enabled);
        Assert.Equal(640, c.targetTexture.width);
    }

    [Fact]
    public void Toggles()
    {
        var p = Add<Pause>("P");
        var b = p.gameObject.AddComponent<Rigidbody>();
        p.Player = b.gameObject.AddComponent<FlyingController>();
        p.Camera = Add<Camera>("C");
        p.Camera.tag = "MainCamera";
        var f = p.Camera.gameObject.AddComponent<CameraFollow>();
        f.Target = b.transform;
        f.Player = p.Player;
        var g = Add<GooRenderToggle>("G");
        var e = g.gameObject.AddComponent<MeshRenderer>();
        var t = g.gameObject.AddComponent<PlanetToggle>();
        t.Materials = e.materials;
        b.velocity = Vector3.right;
        // F1 and Space held together for 60 frames: the goo renderer must be off, the camera
        // culling every layer and _Amount at 0.5.
        Input.Held.Add(KeyCode.F1);
        Input.Held.Add(KeyCode.Space);
        Engine.Run(60);
        Assert.False(e.enabled);
        Assert.Equal(~0, p.Camera.cullingMask);
        Assert.Equal(.5f, e.material.GetFloat("_Amount"), 2);
        // Releasing for one step makes the next F1 a fresh press, which must toggle everything
        // back.
        Input.Held.Clear();
        Engine.Step();
        Input.Held.Add(KeyCode.F1);
        Engine.Run(600);
        Assert.True(e.enabled);
        // ~256 keeps every layer but layer 8, since 256 = 1 << 8.
        Assert.Equal(~256, p.Camera.cullingMask);
        // The body, given a speed of 1 along x, must be back at the origin, with the camera
        // looking straight up.
        Assert.Equal(Vector3.zero, b.position);
        Assert.Equal(1, p.Camera.transform.forward.y, 3);
    }

    [Fact]
    public void Sound()
    {
        var a = Add<AudioSource>("A");
        a.gameObject.AddComponent<MouseClick>();
        var f = a.gameObject.AddComponent<VolumeToFade>();
        f.Source = Add<Image>("I");
        f.Source.color = new Color(0, 0, 0, .25f);
        var s = Add<AudioSource>("S");
        var v = s.gameObject.AddComponent<VolumeToSprite>();
        v.Source = Add<SpriteRenderer>("R");
        v.Source.color = f.Source.color * 3;
        var m = Add<Menu>("M");
        m.Overlay = Add<Image>("O");
        var mv = m.gameObject.AddComponent<AudioSource>();
        m.gameObject.AddComponent<VolumeToFade>().Source = m.Overlay;
        // One step with no input leaves the clip silent; holding Mouse2 for a step starts it.
        Engine.Step();
        Assert.False(a.isPlaying);
        Input.Held.Add(KeyCode.Mouse2);
        Engine.Step();
        Assert.True(a.isPlaying);
        // Each volume is 1 minus the linked alpha: image alpha 0.25 gives 0.75, sprite alpha
        // 0.25·3 = 0.75 gives 0.25, and the overlay's default white, alpha 1, gives 0.
        Assert.Equal(.75f, a.volume);
        Assert.Equal(.25f, s.volume);
        Assert.Equal(0, mv.volume);
    }
}
