/*
 * Checks each planet's puzzle by building its pieces under a Dialogue, moving bodies through
 * triggers over simulated frames, and asserting on puzzle state, dialogue progress and quest
 * number. Several tests register a level builder in Engine.Levels and call Load, so a later reload
 * shows which state is saved and restored under each Guid. ForcesMoveBodies covers gravity, force
 * fields, joints and orbits. BodiesAreSaved covers saving rigidbodies through SaveRigidbody.Event.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlanetTests : Scene
{
    /// <summary>
    /// A dialogue whose Guid is also its object name, with a Text target and three parts left at
    /// their default value.
    /// </summary>
    static Dialogue Talk(string g)
    {
        var d = Add<Dialogue>(g);
        d.Guid = g;
        d.Target = d.gameObject.AddComponent<Text>();
        d.Parts = new Dialogue.DialoguePart[3];
        return d;
    }

    static Rigidbody Body(string g, Vector3 p, Vector3 v, string tag = "Untagged")
    {
        var b = Add<Rigidbody>(g, p);
        b.velocity = v;
        Sphere(b, .5f, false, tag);
        return b;
    }

    /// <summary>
    /// A trigger of radius 1 at x under the parent, with a Guid built from x, so children at 0 and
    /// 10 get "g0" and "g10".
    /// </summary>
    static T Child<T>(Component p, float x) where T : UniqueGuid
    {
        var c = Add<T>("c", new Vector3(x, 0, 0), p.transform);
        c.Guid = "g" + x;
        Sphere(c, 1, true);
        return c;
    }

    static void Load()
    {
        // Loads level 0, then runs two frames before any assert.
        Application.LoadLevel(0);
        Engine.Run(2);
    }

    [Fact]
    public void WaterfallPutsOutTrees()
    {
        BurningPlanetTree[] t = null;
        Dialogue d = null;
        Rigidbody w = null;
        Engine.Levels.Add(() =>
        {
            d = Talk("d");
            d.gameObject.AddComponent<BurningPlanet>();
            t = new[] { Child<BurningPlanetTree>(d, 0), Child<BurningPlanetTree>(d, 10) };
            foreach (var x in t)
            {
                x.gameObject.AddComponent<ParticleSystem>().Play();
            }
            // Starts at rest at x -3; once given speed 10 along x after loading, it crosses the
            // tree at 0 first, then the one at 10.
            w = Body("w", new Vector3(-3, 0, 0), default, "Waterfall");
        });
        Load();
        w.velocity = new Vector3(10, 0, 0);
        Engine.Run(60);
        // After 60 frames only the first tree is out and the dialogue waits; after 120 both are
        // out, the dialogue reaches part 2 and the quest becomes 1.
        Assert.True(!t[0].IsBurning && t[1].IsBurning && d.currentPart == 0);
        Engine.Run(60);
        Assert.Equal(2, d.currentPart);
        Assert.Equal(1, Game.CurrentActiveQuest);
        // A quest set after the puzzle must survive the reload, and the trees must come back unlit
        // with their particles stopped.
        Game.CurrentActiveQuest = 3;
        Load();
        Assert.Equal(3, Game.CurrentActiveQuest);
        Assert.All(t, x => Assert.False(x.IsBurning || x.GetComponent<ParticleSystem>().isPlaying));
    }

    [Fact]
    public void MeteoritesMeltIce()
    {
        var d = Talk("d");
        var ice = Add<IcePlanet>("i", new Vector3(10, 0, 0), d.transform);
        Sphere(ice, 1, true);
        var audio = ice.gameObject.AddComponent<AudioSource>();
        var berg = new GameObject("b").transform;
        ice.Icebergs = new[] { berg };
        // A curve falling from 1 to 0; the iceberg is expected to end below 0.05 in scale.
        ice.Curve = AnimationCurve.Linear(0, 1, 1, 0);
        var tap = ice.Tap = Body("t", new Vector3(20, 5, 0), new Vector3(0, -10, 0));
        // Held kinematic at height 5 until the ice melts; it must then sit on the slot tagged Tap.
        tap.isKinematic = true;
        tap.gameObject.AddComponent<IcePlanetTap>();
        var s = Talk("s");
        var slot = Add<Text>("slot", new Vector3(20, 0, 0), s.transform);
        Sphere(slot, 1, true, "Tap");
        // A Volcano trigger at the origin, which the meteorites cross on their way to the ice at x
        // 10.
        Sphere(Add<Text>("v"), 1, true, "Volcano");
        var m = new IcePlanetMeteorite[3];
        for (int i = 0; i < 3; i++)
        {
            m[i] = Body("m", new Vector3(-3, 0, 0), new Vector3(10, 0, 0)).gameObject.AddComponent<IcePlanetMeteorite>();
            m[i].Guid = "m" + i;
            m[i].gameObject.AddComponent<MeshRenderer>();
        }
        // After 30 frames the meteorites have passed the volcano: the last is tagged Meteorite,
        // glows, and is saved under its Guid "m2".
        Engine.Run(30);
        Assert.Equal("Meteorite", m[2].tag);
        Assert.True(m[2].GetComponent<MeshRenderer>().material.GetColor("_EmissionColor").r > .1f);
        Assert.Equal(1, Prefs.Load("m2", 0));
        Assert.True(tap.isKinematic && tap.position.y == 5);
        Engine.Run(90);
        // All three reached the ice and cooled, the ice counted 3, and both dialogues moved to
        // part 2.
        Assert.True(!m[0].IsHeated && ice.CurrentCount == 3 && audio.isPlaying && d.currentPart == 2);
        Assert.True(berg.localScale.x < .05f);
        Assert.Equal(slot.transform.position, tap.position);
        Assert.Equal(2, s.currentPart);
    }

    [Fact]
    public void PlayerCollectsDesertParts()
    {
        var d = Talk("d");
        d.gameObject.AddComponent<DesertPlanet>();
        var a = Child<DesertPlanetPart>(d, 0);
        var b = Child<DesertPlanetPart>(d, 10);
        // The player flies right from x -3 at speed 10 past parts at 0 and 10, so only the first
        // is collected after 60 frames.
        Body("p", new Vector3(-3, 0, 0), new Vector3(10, 0, 0), "Player");
        Engine.Run(60);
        Assert.True(a.Received && !b.Received && d.currentPart == 0);
        Engine.Run(60);
        Assert.Equal(2, d.currentPart);
        // A collected part is expected to shrink below 0.1.
        Assert.True(a.transform.localScale.x < .1f);
    }

    [Fact]
    public void MoonsMakeFlowerGlow()
    {
        Dialogue d = null;
        Material f = null;
        var c = new FlowerPlanetCrystal[2];
        Engine.Levels.Add(() =>
        {
            d = Talk("d");
            var r = Add<FlowerPlanetFlower>("f", default, d.transform);
            r.Guid = "f";
            (f = r.gameObject.AddComponent<MeshRenderer>().material).color = Color.black;
            for (int i = 0; i < 2; i++)
            {
                c[i] = Add<FlowerPlanetCrystal>("c", default, d.transform);
                c[i].gameObject.AddComponent<MeshRenderer>();
                c[i].Target = d.transform;
                (c[i].Moon = new GameObject("m").transform).position = new Vector3(100, 0, 0);
            }
        });
        Load();
        // The moons start 100 away from the crystals' target at the origin; one brought to 10
        // makes its crystal glow above 1 in red while the flower stays black and the dialogue
        // waits.
        c[0].Moon.position = new Vector3(10, 0, 0);
        Engine.Run(30);
        Assert.True(c[0].GetComponent<MeshRenderer>().material.color.r > 1 && f.color.r == 0 && d.currentPart == 0);
        c[1].Moon.position = new Vector3(19, 0, 0);
        Engine.Run(30);
        // With both moons near, the dialogue reaches part 2 and the flower is partly lit; after a
        // reload its red comes back at a full 1.
        Assert.Equal(2, d.currentPart);
        Assert.InRange(f.color.r, .4f, .9f);
        Load();
        Assert.Equal(1, f.color.r);
    }

    [Fact]
    public void ForcesMoveBodies()
    {
        // A gravity trigger of radius 10 at the origin: g at 5 is pulled inward, and n at 20 stays
        // at rest.
        Sphere(Add<PlanetPhysics>("p"), 10, true);
        var g = Body("g", new Vector3(5, 0, 0), default);
        var n = Body("n", new Vector3(20, 0, 0), default);
        // A VelocityChange field at x 100; f starts 3 right of its centre and must leave faster
        // than 10 along x.
        var ff = Add<ForceField>("f", new Vector3(100, 0, 0));
        ff.Mode = ForceMode.VelocityChange;
        Sphere(ff, 10, true);
        var f = Body("f", new Vector3(103, 0, 0), default);
        var a = new GameObject("a").transform;
        a.position = new Vector3(0, 100, 0);
        // Starts 5 from a, moving sideways at 5; with stiffness 100 the joint must keep it about 5
        // from a.
        var j = Body("j", a.position + Vector3.right * 5, Vector3.right * 5);
        var jt = j.gameObject.AddComponent<Joint>();
        jt.Parent = a;
        jt.Stiffness = 100;
        var o = Body("o", a.position - Vector3.right * 5, Vector3.up * 2);
        o.gameObject.AddComponent<LimitToOrbit>().Target = a;
        // Starts 5 below a; after 60 frames it must still be 5 away, at x = sin(10°)·5 ≈ 0.87.
        var m = Add<PlanetMovement>("m", a.position + Vector3.down * 5);
        m.OrbitPlanet = a;
        var l = Add<PlanetMovement>("l", a.position - Vector3.right * 5);
        l.OrbitPlanet = a;
        // d and e start inside the gravity and force fields and are destroyed after two frames.
        var d = Body("d", new Vector3(-5, 0, 0), default);
        var e = Body("e", new Vector3(97, 0, 0), default);
        Engine.Run(2);
        Object.Destroy(d.gameObject); // no exit messages, as in the engine
        Object.Destroy(e.gameObject);
        Engine.Run(58);
        Assert.True(g.velocity.x < 0 && n.velocity == Vector3.zero && f.velocity.x > 10);
        Assert.True(l.transform.position.x < -4);
        Assert.Equal(5, Vector3.Distance(j.position, a.position), 1f);
        Assert.Equal(5, Vector3.Distance(o.position, a.position), .1f);
        Assert.Equal(Mathf.Sin(10 * Mathf.Deg2Rad) * 5, m.transform.position.x, .01f);
        Assert.Equal(5, Vector3.Distance(m.transform.position, a.position), .01f);
        Assert.Equal(50, m.transform.localEulerAngles.z, .1f);
    }

    [Fact]
    public void BodiesAreSaved()
    {
        Rigidbody a = null, b = null;
        Engine.Levels.Add(() =>
        {
            a = Add<Rigidbody>("a");
            b = Add<Rigidbody>("b");
            a.gameObject.AddComponent<SaveRigidbody>().Guid = "a";
            b.gameObject.AddComponent<SaveRigidbody>().Guid = "b";
        });
        Load();
        a.velocity = Vector3.up;
        a.rotation = Quaternion.Euler(0, 90, 0);
        Engine.Run(30);
        a.isKinematic = true;
        // The state to compare after the reload, taken once the body is kinematic.
        var s = (a.position, a.rotation, a.velocity);
        Object.Destroy(b.gameObject);
        Engine.Step();
        // Fires the static save event; b, destroyed a step earlier, must leave its key empty.
        SaveRigidbody.Event();
        Assert.Empty(PlayerPrefs.GetString("b"));
        Load();
        // The reload must restore a's position, rotation, velocity and kinematic flag.
        Assert.Equal(s, (a.position, a.rotation, a.velocity));
        Assert.True(a.isKinematic);
    }
}
