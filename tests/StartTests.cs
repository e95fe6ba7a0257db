/*
 * Tests the start-up flow by building objects with Add and driving frames with Engine.Step or
 * Engine.Run. The flow runs from the intro movie to the menu, the tutorial speed check and the
 * in-game overlay key shortcuts, plus window size handling. Levels fills the level list so that
 * Application.LoadLevel has targets. Hold sets which keys count as held during the frames that
 * follow, so it is called before each Run it should affect.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : Scene
{
    static readonly Vector3 Mid = new Vector3(640, 360, 0);

    static Image Img()
    {
        return new GameObject("Overlay").AddComponent<Image>();
    }

    // Five levels, each built by the given builder or empty.
    static void Levels(Action build = null)
    {
        // Five entries let the tests load indices 0 through 4.
        for (int i = 0; i < 5; i++)
        {
            // An empty builder still counts as a level, so a load succeeds without placing any
            // objects.
            Engine.Levels.Add(build ?? (() => { }));
        }
    }

    static void Hold(params KeyCode[] keys)
    {
        // Clearing first means keys from an earlier Hold are released; Hold() with no keys
        // releases everything.
        Input.Held.Clear();
        Input.Held.UnionWith(keys);
    }

    [Fact]
    public void IntroLoadsMenuNearMovieEnd()
    {
        Levels();
        var movie = new MovieTexture { duration = 4 };
        var f = Add<FadeAndPlay>("Intro");
        f.Overlay = Img();
        f.Video = f.gameObject.AddComponent<RawImage>();
        f.Video.texture = movie;
        // After 100 frames the movie is playing and the overlay has faded almost clear.
        Engine.Run(100);
        Assert.True(movie.isPlaying && f.Overlay.color.a < .05f);
        // At frame 210 the menu level has not loaded yet; by frame 240 it has.
        Engine.Run(110);
        Assert.Equal(0, Application.loadedLevel);
        Engine.Run(30);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void MenuHoverAndClicks()
    {
        Animation anim = null;
        Levels();
        // Only level 1 gets a camera and a menu item, so the hover ray has something to hit.
        Engine.Levels[1] = () =>
        {
            Add<Camera>("Cam").tag = "MainCamera";
            var m = Add<Menu>("Item", new Vector3(0, 0, 10));
            m.Overlay = Img();
            Sphere(m, 1);
            anim = m.gameObject.AddComponent<Animation>();
        };
        Application.LoadLevel(1);
        Engine.Step();
        // Pointing at Mid hovers the item and starts its animation; moving to the origin stops it.
        Input.mousePosition = Mid;
        Engine.Step();
        Assert.True(anim.isPlaying);
        Input.mousePosition = Vector3.zero;
        Engine.Step();
        Assert.False(anim.isPlaying);
        Input.mousePosition = Mid;
        Hold(KeyCode.Mouse0);
        Engine.Run(300);
        Assert.Equal(2, Application.loadedLevel);
        // The first click goes to level 2 and stores tutorial as false.
        Assert.False(Prefs.Load("tutorial", true));
        // Releasing before reloading keeps the held button from carrying into the new menu.
        Hold();
        Application.LoadLevel(1);
        Engine.Step();
        Hold(KeyCode.Mouse0);
        Engine.Run(300);
        // With tutorial now false, the same click skips to level 3.
        Assert.Equal(3, Application.loadedLevel);
    }

    [Fact]
    public void TutorialLoadsGameWhenFast()
    {
        Levels();
        var t = Add<Tutorial>("Player");
        var body = t.gameObject.AddComponent<Rigidbody>();
        t.Overlay = Img();
        body.velocity = new Vector3(4, 0, 0);
        // A speed of 4 stays on level 0 while the overlay fades; 6 loads level 3.
        Engine.Run(600);
        Assert.Equal(0, Application.loadedLevel);
        Assert.True(t.Overlay.color.a < .01f);
        body.velocity = new Vector3(6, 0, 0);
        Engine.Run(600);
        Assert.Equal(3, Application.loadedLevel);
    }

    [Fact]
    public void OverlayKeysResetLoadAndQuit()
    {
        int saved = 0;
        Levels(() => Add<OverlayAndReset>("O").Overlay = Img());
        SaveRigidbody.Event = () => saved++;
        // Stores 5 under "x" so the test can check whether a reset clears it.
        5.Save("x");
        Application.LoadLevel(3);
        Engine.Step();
        Hold(KeyCode.Mouse1);
        Engine.Run(130);
        // The right button alone loads level 2 and keeps the stored value.
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(5, Prefs.Load("x", 0));
        // All three buttons together clear prefs to 0, load level 1 and raise the save event,
        // twice in total.
        Hold(KeyCode.Mouse0, KeyCode.Mouse1, KeyCode.Mouse2);
        Engine.Run(200);
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(0, Prefs.Load("x", 0));
        Assert.Equal(2, saved);
        // The middle button alone quits within 70 frames.
        Hold(KeyCode.Mouse2);
        Engine.Run(70);
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void WindowKeepsSizeAndTogglesFullScreen()
    {
        Add<ResizeWatcher>("W");
        Engine.Step();
        Screen.width = 1000;
        Screen.height = 600;
        Engine.Step();
        Screen.width = 2500;
        // A width of 2500 is undone, so the 1000 by 600 window remains.
        Engine.Step();
        Assert.Equal((1000, 600, false), (Screen.width, Screen.height, Screen.fullScreen));
        // Left plus right switches to 1920 by 1080 full screen; holding on for 60 more frames
        // switches back.
        Hold(KeyCode.Mouse0, KeyCode.Mouse1);
        Engine.Run(70);
        Assert.Equal((1920, 1080, true), (Screen.width, Screen.height, Screen.fullScreen));
        Engine.Run(60);
        Assert.False(Screen.fullScreen);
    }
}
