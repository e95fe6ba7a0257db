// The engine's part: builds the levels, then plays through them as a player would.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Null until GameLevel builds the planet; once it is set, Run points the mouse at it on every
    /// frame.
    /// </summary>
    private static Transform planet;
    private static Text line;
    /// <summary>
    /// Starts at -1, which no level has, so the first frame that Run steps always prints the level
    /// then loaded.
    /// </summary>
    private static int level = -1;
    /// <summary>
    /// The last text seen on the dialogue line. Main waits for it to become non-empty.
    /// </summary>
    private static string said = "";
    /// <summary>
    /// A ceiling on Engine.FrameCount across the whole run. Once it is reached, Until and Run
    /// return at once, so every later step in Main does nothing instead of hanging.
    /// </summary>
    private const int Cap = 6000;

    public static void Main()
    {
        // Reset clears Engine.Levels, so the builders are added after it. Their order gives the
        // level indices: 0 Intro, 1 MenuLevel, 2 TutorialLevel, 3 GameLevel.
        Engine.Reset();
        Engine.Levels.AddRange(new Action[] { Intro, MenuLevel, TutorialLevel, GameLevel });
        // LoadLevel only marks level 0 as pending. The Step that follows builds it at the end of
        // that frame.
        Application.LoadLevel(0);
        Engine.Step();

        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        // No input is given here, so level 1 must come from the intro's own components.
        Until(() => Application.loadedLevel == 1);
        Run(60);
        // The pointer is still at the screen centre, where MenuLevel's camera looks straight at
        // the Play item.
        Click(KeyCode.Mouse0);
        Until(() => Application.loadedLevel == 2);
        Run(120);
        // Line stays null until GameLevel runs, so this wait lasts through the whole tutorial
        // until the planet's dialogue writes its first text.
        Input.mousePosition = new Vector3(Screen.width, Screen.height / 2, 0);
        Until(() => said != "");

        for (int i = 0; i < 6; i++)
        {
            // Each Click holds the button for exactly one frame. The 40-frame run before it gives
            // the dialogue time between presses.
            Run(40);
            Click(KeyCode.Mouse1);
        }

        Run(40);
    }

    private static void Intro()
    {
        var fade = new GameObject("Intro").AddComponent<FadeAndPlay>();
        fade.Video = new GameObject("Video").AddComponent<RawImage>();
        fade.Video.texture = new MovieTexture { duration = 4 };
        fade.Overlay = Overlay();
    }

    private static void MenuLevel()
    {
        var item = new GameObject("Play");
        item.AddComponent<Collider>().radius = 2;
        item.AddComponent<Animation>();
        // The chained assignment leaves overlay holding the Image, so Menu and OverlayAndReset
        // share one black overlay.
        var overlay = item.AddComponent<Menu>().Overlay = Overlay();
        new GameObject("Reset").AddComponent<OverlayAndReset>().Overlay = overlay;
        // The item stays at the origin, so the camera at z = -10 turns to look at it.
        MainCamera(-10).transform.LookAt(item.transform);
    }

    private static void TutorialLevel()
    {
        Rig().gameObject.AddComponent<Tutorial>().Overlay = Overlay();
    }

    private static void GameLevel()
    {
        var player = Rig();
        var heart = new GameObject("Heart").AddComponent<HeartPlanet>();
        heart.Stage1Particle = new GameObject("Sparks").AddComponent<ParticleSystem>();
        heart.Stage2Renderer = new GameObject("Glow").AddComponent<SpriteRenderer>();
        heart.Animation = heart.gameObject.AddComponent<Animation>();
        heart.PlayerParticle = player.gameObject.AddComponent<ParticleSystem>();
        heart.Game = new GameObject("Game").AddComponent<Game>();

        // The planet is found by its "Planet" tag. It carries a trigger of radius 15 that the
        // player can enter.
        planet = new GameObject("Planet").transform;
        planet.tag = "Planet";
        planet.position = new Vector3(60, 20, 0);
        var trigger = planet.gameObject.AddComponent<Collider>();
        trigger.radius = 15;
        trigger.isTrigger = true;
        var dialogue = planet.gameObject.AddComponent<Dialogue>();
        dialogue.Guid = "planet";
        // Line is the dialogue's target and also what Run watches for new text to print.
        dialogue.Target = line = new GameObject("Line").AddComponent<Text>();
        dialogue.Parts = new[]
        {
            Part(true, "Oh, a visitor!", "Nobody comes here."),
            Part(false, "My trees are burning.", "Bring me water?", "Thank you.")
        };
    }

    // The player, the mouse target it flies to and the camera that follows it.
    private static FlyingController Rig()
    {
        var player = new GameObject("Player");
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        player.AddComponent<Collider>().radius = 1;
        var flying = player.AddComponent<FlyingController>();
        flying.Mouse = new GameObject("Mouse").AddComponent<MouseController>().transform;
        var camera = MainCamera(-25);
        camera.AddComponent<Rigidbody>().drag = 3;
        var follow = camera.AddComponent<CameraFollow>();
        follow.Target = player.transform;
        follow.Player = flying;
        return flying;
    }

    private static GameObject MainCamera(float z)
    {
        var camera = new GameObject("Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, z);
        camera.AddComponent<Camera>();
        return camera;
    }

    private static Image Overlay()
    {
        var overlay = new GameObject("Overlay").AddComponent<Image>();
        overlay.color = Color.black;
        return overlay;
    }

    private static Dialogue.DialoguePart Part(bool first, params string[] lines)
    {
        // The first flag sets both NextPart and IsAutomatic. Here only the opening part is
        // automatic and leads on.
        return new Dialogue.DialoguePart { Replicas = lines, NextPart = first, IsAutomatic = first, Event = new UnityEvent() };
    }

    private static void Until(Func<bool> done)
    {
        // The condition is checked before each frame, so an already true condition costs no
        // frames. A timeout at Cap returns the same way as success.
        while (!done() && Engine.FrameCount < Cap)
        {
            Run(1);
        }
    }

    private static void Click(KeyCode button)
    {
        // Engine.EndFrame copies Held into Input.last. GetKeyDown is therefore true only in the
        // pressed frame, and GetKeyUp only in the release frame after it.
        Input.Held.Add(button);
        Run(1);
        Input.Held.Remove(button);
        Run(1);
    }

    // Runs frames, pointing at the planet once there is one; prints new levels and lines.
    private static void Run(int frames)
    {
        for (int i = 0; i < frames && Engine.FrameCount < Cap; i++)
        {
            if (planet)
            {
                var p = Camera.main.WorldToScreenPoint(planet.position);
                // Clamping keeps the pointer on the screen's edge when the planet is off screen.
                // For example, a projected x of 1500 becomes 1280 at the default width of 1280.
                Input.mousePosition = new Vector3(Mathf.Clamp(p.x, 0, Screen.width), Mathf.Clamp(p.y, 0, Screen.height), 0);
            }

            Engine.Step();

            if (Application.loadedLevel != level)
            {
                level = Application.loadedLevel;
                Console.WriteLine("Level " + level);
            }

            // Said also takes the empty text, so a line that returns after a blank is printed
            // again.
            if (line && line.text != said)
            {
                said = line.text;

                if (said != "")
                {
                    Console.WriteLine(said);
                }
            }
        }
    }
}
