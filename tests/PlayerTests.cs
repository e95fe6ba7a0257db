/*
 * Checks the player's flight, grabbing, camera zoom, dialogue and cutscenes by feeding held keys,
 * mouse position and wheel, then stepping frames. Rig fills the p and c fields that most tests
 * read back. Heart builds the heart planet used by the cutscene tests, and Click makes one fresh
 * press. Tests that reload register a level builder first, so their asserts after reloading check
 * saved state.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using Part = Dialogue.DialoguePart;

public class PlayerTests : Scene
{
    FlyingController p;
    CameraFollow c;

    // The player, its mouse target and the main camera following it.
    void Rig()
    {
        p = Add<FlyingController>("P");
        p.gameObject.AddComponent<Rigidbody>();
        Sphere(p, 1, false, "Player");
        p.Mouse = Add<MouseController>("M").transform;
        c = Add<CameraFollow>("C");
        c.gameObject.AddComponent<Camera>();
        c.gameObject.AddComponent<Rigidbody>().drag = 3;
        c.tag = "MainCamera";
        c.Target = p.transform;
        c.Player = p;
    }

    HeartPlanet Heart()
    {
        // The heart planet at x 100 with a solid sphere of radius 5, plus the particles,
        // renderers, animation and Game component it is given here.
        var h = Add<HeartPlanet>("H", new Vector3(100, 0, 0));
        Sphere(h, 5);
        h.Stage1Particle = h.gameObject.AddComponent<ParticleSystem>();
        h.PlayerParticle = Add<ParticleSystem>("E");
        h.Stage2Renderer = Add<SpriteRenderer>("S", default, h.transform);
        h.Animation = h.gameObject.AddComponent<Animation>();
        h.gameObject.AddComponent<MeshRenderer>();
        h.Game = h.gameObject.AddComponent<Game>();
        return h;
    }

    /// <summary>
    /// Held for one step and released for the next, so each call is a new press.
    /// </summary>
    static void Click(KeyCode k)
    {
        Input.Held.Add(k);
        Engine.Step();
        Input.Held.Remove(k);
        Engine.Step();
    }

    [Fact]
    public void Flying()
    {
        Rig();
        p.Speed = 2;
        p.Acceleration = 1;
        var b = Add<Rigidbody>("B", new Vector3(8, 0, 0));
        Sphere(b, 2);
        // Mouse 200 pixels right of the centre of the 1280 x 720 screen, so the player heads
        // toward +x.
        Input.mousePosition = new Vector3(840, 360, 0);
        float v = 0;
        for (int i = 0; i < 300; i++)
        {
            Engine.Step();
            v = Mathf.Max(v, p.GetComponent<Rigidbody>().velocity.magnitude);
        }
        // The force is added after the cap in the same step, so the speed may pass it by a little.
        Assert.InRange(v, 2, 3);
        Assert.True(p.transform.position.x > 5);
        Input.mousePosition = Camera.main.WorldToScreenPoint(b.position);
        // Clicking on the body's screen point grabs it and makes it the player's parent; after 60
        // frames the body has moved past x 8.
        Click(KeyCode.Mouse0);
        Assert.Equal(b.transform, p.transform.parent);
        Engine.Run(60);
        Assert.True(b.position.x > 8);
        Click(KeyCode.Mouse0);
        Assert.Null(p.transform.parent);
        // A Wall behind the body undoes the grab made in the same frame.
        var w = Add<Text>("W", b.position + Vector3.forward * 5);
        Sphere(w, 1);
        // Registers layer 9 under the name Wall and puts W on it.
        LayerMask.Layers["Wall"] = w.gameObject.layer = 9;
        Input.mousePosition = Camera.main.WorldToScreenPoint(b.position);
        Click(KeyCode.Mouse0);
        Assert.True(p.transform.parent == null && p.GetComponent<Collider>().enabled);
    }

    [Fact]
    public void Zoom()
    {
        Rig();
        // Mouse at the right edge and wheel -3 for 300 frames: the camera backs out to z ≈ -250
        // and trails the player by at most 150, and wheel 3 brings it back to z ≈ -25.
        Input.mousePosition = new Vector3(1280, 360, 0);
        Engine.Step();
        Input.Wheel = -3;
        Engine.Run(300);
        Assert.InRange(c.transform.position.z, -250, -249);
        Assert.InRange(c.transform.position.x - p.transform.position.x, -150, 0);
        Assert.True(p.transform.position.x > 100);
        Input.Wheel = 3;
        Engine.Run(300);
        Assert.InRange(c.transform.position.z, -26, -25);
    }

    [Fact]
    public void Talk()
    {
        Dialogue d = null;
        int n = 0;
        Engine.Levels.Add(() =>
        {
            Rig();
            d = Add<Dialogue>("D", new Vector3(20, 0, 0));
            Sphere(d, 5, true, "Planet");
            d.Guid = "g";
            d.Target = Add<Text>("T");
            // Part 0 is automatic, has two replicas and fires its event, then moves on to part 1.
            d.Parts = new[] { new Part { Replicas = new[] { "a", "b" }, IsAutomatic = true, NextPart = true, Event = new UnityEvent() }, new Part { Replicas = new[] { "c" } } };
            d.Parts[0].Event.AddListener(() => n++);
        });
        Application.LoadLevel(0);
        Engine.Run(2);
        // Putting the player inside the planet's trigger starts the dialogue at once with "a".
        p.transform.position = d.transform.position;
        Engine.Step();
        Assert.Equal("a", d.Target.text);
        Assert.Equal(d.transform, p.CurrentPlanet);
        Engine.Run(200);
        // While talking, the camera backs out past z -200 and centres on the planet at x 20.
        Assert.True(c.transform.position.z < -200);
        Assert.InRange(c.transform.position.x, 19, 21);
        Click(KeyCode.Mouse1);
        Assert.Equal("b", d.Target.text);
        Click(KeyCode.Mouse1);
        // The second right click ends part 0: the text clears, its event fires once, and part 1
        // becomes current, which survives a reload under Guid "g".
        Assert.Equal("", d.Target.text);
        Assert.Equal(1, n);
        Assert.Equal(1, d.currentPart);
        Assert.False(p.InDialogue);
        Application.LoadLevel(0);
        Engine.Run(2);
        Assert.Equal(1, d.currentPart);
    }

    [Fact]
    public void Cutscenes()
    {
        Rig();
        var h = Heart();
        var g = Add<GameStateDestroy>("G");
        g.Required = 2;
        var d = Add<Dialogue>("D");
        Sphere(d, 5, true, "Planet");
        d.Target = Add<Text>("T");
        d.Parts = new[] { new Part { Replicas = new string[0], Event = new UnityEvent() } };
        d.Parts[0].Event.AddListener(h.Game.PlaySecondCutscene);
        for (int i = 0; i < 5; i++)
        {
            // Five empty levels, so the fourth cutscene has a level 4 to load.
            Engine.Levels.Add(() => { });
        }
        Time.deltaTime = 0.1f;
        Engine.Step();
        p.GetComponent<Rigidbody>().velocity = Vector3.up;
        // The player sits at the origin inside D's trigger, so the click runs the empty part,
        // whose event starts the second cutscene and freezes the player despite its upward
        // velocity.
        Click(KeyCode.Mouse1);
        var x = p.transform.position;
        Assert.True(p.IsFrozen && g);
        Engine.Run(30);
        Assert.Equal(x, p.transform.position);
        Assert.InRange(c.transform.position.x, 99, 101);
        // The cutscene brings the camera to the heart at x 100 and sets stage 2 and quest 2; G
        // requires quest 2 and is destroyed.
        Assert.Equal(2, h.Stage);
        Assert.Equal(2, Game.CurrentActiveQuest);
        Assert.False(g);
        Engine.Run(30);
        Assert.False(p.IsFrozen);
        h.Game.PlayFourthCutscene();
        Engine.Run(150);
        // The fourth cutscene ends with quest 10 and level 4 loaded.
        Assert.Equal(10, Game.CurrentActiveQuest);
        Assert.Equal(4, Application.loadedLevel);
    }

    [Fact]
    public void HeartStage()
    {
        HeartPlanet h = null;
        Engine.Levels.Add(() =>
        {
            Rig();
            h = Heart();
        });
        Application.LoadLevel(0);
        Engine.Run(2);
        // Stage 3 set before a reload must come back with its animation playing, the stage 2
        // sprite shown and an emission of half red.
        h.Stage3();
        Application.LoadLevel(0);
        Engine.Run(2);
        Assert.Equal(3, h.Stage);
        Assert.True(h.Animation.isPlaying && h.Stage2Renderer.enabled);
        Assert.Equal(Color.red / 2, h.GetComponent<MeshRenderer>().material.GetColor("_EmissionColor"));
        p.transform.position = h.transform.position;
        Engine.Run(2);
        // Touching the heart freezes the player only once the player particle is playing.
        Assert.False(p.IsFrozen);
        p.transform.position = Vector3.zero;
        Engine.Run(2);
        h.PlayerParticle.Play();
        p.transform.position = h.transform.position;
        Engine.Run(2);
        Assert.True(p.IsFrozen);
    }

    [Fact]
    public void DialogueRules()
    {
        var d = Add<Dialogue>("D");
        d.Target = Add<Text>("T");
        d.Parts = new[] { new Part(), new Part(), new Part { IsRandom = true, Replicas = new[] { "x", "y" }, Event = new UnityEvent() } };
        // SkipTo never moves back, and an index past the last part is ignored.
        d.SkipTo(2);
        d.SkipTo(1);
        Assert.Equal(2, d.currentPart);
        d.SkipTo(9);
        Assert.Equal(2, d.currentPart);
        // Next reports false on the last part, and that random part shows one of its replicas.
        Assert.False(d.Next());
        Assert.Contains(d.Target.text, d.Parts[2].Replicas);
    }
}
