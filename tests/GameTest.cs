using System;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a new player in an empty folder, launched from the example's scene.
/// </summary>
public abstract class GameTest
{
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
        Console.SetOut(output);
        Engine.Reset();
        Scene.Build();
    }

    /// <summary>Launches again from the saved prefs; returns what the launch printed.</summary>
    protected string Launch()
    {
        Run();
        Engine.Reset();
        Scene.Build();
        return Run();
    }

    /// <summary>Runs typed lines; returns all printed since the last call.</summary>
    protected string Run(params string[] lines)
    {
        foreach (var line in lines) Scene.Run(line);
        var said = output.ToString();
        output.GetStringBuilder().Clear();
        return said;
    }

    protected static T Live<T>() where T : Object => Object.FindObjectOfType<T>();
}
