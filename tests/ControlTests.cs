/*
 * Checks that Control plays its keyframes as one timed sequence (animation, delay, then
 * callbacks), with pause, resume and seeking. It also checks that keyframes missing a target,
 * component or extension only print warnings while the rest still run.
 */
using System;
using System.IO;
using DG.Tweening;
using QuasaTo.Control;
using UnityEngine;
using Xunit;

public class ControlTests : Scene
{
    /// <summary>
    /// A callback keyframe naming the method in Extension, with its arguments given as serialized
    /// strings.
    /// </summary>
    static Keyframe Call(UnityEngine.Object target, string method, params string[] parameters)
    {
        return new Keyframe { Type = KeyframeType.Callback, Target = target, Extension = method, Parameters = parameters };
    }

    /// <summary>
    /// A linear move to x = 6 through the named tweening extension.
    /// </summary>
    static Keyframe Move(UnityEngine.Object target, string extension)
    {
        return new Keyframe { Type = KeyframeType.Animation, Target = target, Extension = extension, Value = Serializer.Serialize(new Vector3(6, 0, 0)), Easing = Ease.Linear };
    }

    [Fact]
    public void KeyframesPlayAsASequence()
    {
        var box = new GameObject("Box").transform;
        var counter = Add<CounterEvent>("Counter");
        var control = Add<Control>("Control");
        control.AutoStart = true;
        control.Keyframes.AddRange(new[] { Move(box, "DOMove"), new Keyframe { Type = KeyframeType.Delay, Delay = 0.5f }, Call(counter, "Increment"), Call(counter, "Set", Serializer.Serialize(5)) });
        Engine.Run(31);
        // Halfway after 31 frames; pausing for 30 more must leave the box where it is.
        Assert.Equal(3, box.position.x, 2);
        control.Pause();
        Engine.Run(30);
        Assert.Equal(3, box.position.x, 2);
        control.Play();
        Engine.Run(60);
        Assert.Equal(6, box.position.x, 3);
        // The move is done but the 0.5 delay still runs; after it, Increment and then Set(5) leave
        // 5.
        Assert.Equal(0, counter.Current);
        Engine.Run(31);
        Assert.Equal(5, counter.Current);
        // Seeking to 0.25 puts the box at 6·0.25 = 1.5; it must stay there without the callbacks
        // firing again.
        control.Goto(0.25f);
        Engine.Run(60);
        Assert.Equal(1.5f, box.position.x, 2);
        Assert.Equal(5, counter.Current);
    }

    [Fact]
    public void MissingPartsOnlyWarn()
    {
        var output = new StringWriter();
        Console.SetOut(output);
        var counter = Add<CounterEvent>("Counter");
        var control = Add<Control>("Control");
        control.AutoStart = true;
        // Three broken moves come before one valid callback, and that callback must still run
        // exactly once.
        control.Keyframes.AddRange(new[] { Move(null, "DOMove"), Move(counter.gameObject, "DOMove"), Move(counter.transform, ""), Call(counter, "Increment") });
        Engine.Run(3);
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.Equal(1, counter.Current);
        Assert.Contains("No target selected", output.ToString());
        Assert.Contains("No component selected", output.ToString());
        Assert.Contains("No extension selected", output.ToString());
    }
}
