using System;
using System.IO;
using UnityEngine;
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
        Input.SetButton(false);
        Input.SetMouse(0, 0);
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

/// <summary>A single-player match against the CPU, started through the menus.</summary>
public class Match
{
    /// <summary>Where the pointer goes, with the shortest hold, to sink each cup of the CPU's
    /// ten-cup and six-cup formations.</summary>
    public static readonly int[][] TenCups = { new[] { 683, 273 }, new[] { 695, 288 }, new[] { 671, 288 }, new[] { 705, 302 }, new[] { 683, 302 }, new[] { 661, 302 }, new[] { 717, 316 }, new[] { 695, 316 }, new[] { 671, 316 }, new[] { 649, 316 } };
    public static readonly int[][] SixCups = { new[] { 683, 288 }, new[] { 695, 302 }, new[] { 671, 302 }, new[] { 706, 316 }, new[] { 683, 316 }, new[] { 660, 316 } };
    /// <summary>The six-cup aims for a fixed charge of 650, as Old School throws.</summary>
    public static readonly int[][] SixCupsOldSchool = { new[] { 683, 237 }, new[] { 697, 250 }, new[] { 669, 250 }, new[] { 708, 262 }, new[] { 683, 262 }, new[] { 658, 262 } };
    public static readonly int[] OffTheTable = { 683, 600 };

    public readonly Play Play;

    public Match(Play play) { Play = play; }

    public Match(int level, string style = null) : this(new Play("Game"), level, style, "pick 0 AutoUpload Off", "click Continue") { }

    /// <summary>Goes from the screen the commands lead to, the main menu, to a started match.</summary>
    public Match(Play play, int level, string style, params string[] toTheMainMenu) : this(play)
    {
        Do(toTheMainMenu);
        Do("click SinglePlayer", "slide 0 " + level, "click Continue", "click Continue");
        if (style != null) Do("pick 0 " + style);
        Do("click Start");
    }

    public string Do(params string[] commands) { return Play.Do(commands); }
    public string Screen { get { return Play.Screen; } }
    public Player Human { get { return GameObject.Find("RightPlayer1").GetComponent<Player>(); } }
    public AIPlayer Cpu { get { return GameObject.Find("LeftPlayer1").GetComponent<AIPlayer>(); } }
    public GameRules Rules { get { return GameObject.Find("GameRules").GetComponent<GameRules>(); } }
    public BallController Ball { get { return GameObject.Find("Ball").GetComponent<BallController>(); } }

    /// <summary>Aims, holds and lets go; the hold adds one to the charge a frame.</summary>
    public string Throw(int[] at, float hold = 0.04f)
    {
        return Do("mouse " + at[0] + " " + at[1], "press", "wait " + hold.ToString(System.Globalization.CultureInfo.InvariantCulture), "release");
    }

    /// <summary>Runs the game until the condition holds, or for at most that long.</summary>
    public void WaitUntil(System.Func<bool> condition, float atMost = 60)
    {
        for (float waited = 0; waited < atMost && !condition(); waited += Engine.FrameTime) Play.Console.Run(Engine.FrameTime);
    }

    /// <summary>Runs the game until the human may throw again, or the screen shows the text.</summary>
    public string WaitForTurn(string orText = "button: Retry\n", float atMost = 120)
    {
        for (float waited = 0; waited < atMost; waited += 0.5f)
        {
            Play.Console.Run(0.5f);
            if (Screen.Contains(orText)) return Screen;
            if (Human.IsTurn() && Human.CanThrow() && !Ball.IsThrown()) { Play.Console.Run(1.2f); return Screen; }
        }
        return Screen;
    }
}
