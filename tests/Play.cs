using System;
using System.IO;
using Host;
using UnityEngine.StandIn;

/// <summary>Starts a scene through the host's own scene builders and console, on a new
/// PlayerPrefs file unless one is given.</summary>
public class Play
{
    public readonly TextConsole Console;
    public readonly StringWriter Output = new StringWriter();
    public readonly string Prefs;

    public Play(string scene, string prefs = null)
    {
        Prefs = prefs ?? Path.GetTempFileName();
        if (prefs == null) File.Delete(Prefs);
        Environment.SetEnvironmentVariable("GAME_PREFS", Prefs);
        UnityEngine.Random.seed = 7;
        Engine.Errors.Clear();
        Scenes.Register();
        Console = new TextConsole(Output);
        Console.Load(scene);
    }

    public string Screen { get { return string.Join("\n", Gui.Screen); } }

    /// <summary>Runs the commands, one a line, and returns the screen after the last.</summary>
    public string Do(params string[] commands)
    {
        foreach (string command in commands) Console.Execute(command);
        return Screen;
    }
}
