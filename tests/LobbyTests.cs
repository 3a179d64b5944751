using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

public class LobbyTests
{
    /// <summary>A copy of the game in its own process, paced to real time, run through the console.</summary>
    sealed class Copy : IDisposable
    {
        readonly Process process;
        readonly StringBuilder output = new StringBuilder();

        public Copy(int serverPort)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Runner.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            start.Environment["GAME_PREFS"] = Path.GetTempFileName();
            start.Environment["GAME_REALTIME"] = "1";
            start.Environment["SFS_PORT"] = serverPort.ToString();
            start.Environment["SCORE_URL"] = "http://127.0.0.1:18099/";
            process = Process.Start(start);
            process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            process.BeginOutputReadLine();
        }

        public string Output { get { lock (output) return output.ToString(); } }
        public string Screen { get { string all = Output; return all.Substring(all.LastIndexOf("----", StringComparison.Ordinal)); } }

        /// <summary>Sends the commands and waits until the output shows the text.</summary>
        public string Await(string text, params string[] commands)
        {
            foreach (string command in commands) process.StandardInput.WriteLine(command);
            for (int i = 0; i < 300 && !Output.Contains(text); i++) Thread.Sleep(100);
            Assert.Contains(text, Output);
            return Screen;
        }

        /// <summary>Shows the screen again until it has the text.</summary>
        public string Watch(string text)
        {
            for (int i = 0; i < 60 && !Screen.Contains(text); i++)
            {
                process.StandardInput.WriteLine("show");
                Thread.Sleep(500);
            }
            Assert.Contains(text, Screen);
            return Screen;
        }

        public void Dispose()
        {
            if (!process.HasExited) process.Kill();
            process.WaitForExit();
        }
    }

    [Fact]
    public void TwoPlayersMeetInTheLobbyChatAndStartAMatch()
    {
        using (Server server = new Server("SmartFoxServer", 27016, new Dictionary<string, string>()))
        using (Copy ann = new Copy(27016))
        using (Copy ben = new Copy(27016))
        {
            ann.Await("box: Ann\n", "click Continue", "type 0 Ann", "click Save", "click Multiplayer", "click Online");
            ben.Await("box: Ben\n", "click Continue", "type 0 Ben", "click Save", "click Multiplayer", "click Online");
            ann.Watch("box: Ben\n");
            ann.Await("Ann: hello", "type 0 hello", "click Send");
            ben.Watch("Ann: hello");
            ann.Await("button: Cancel", "click New game", "click Continue", "click Start");
            string game = ben.Watch("grid 1: ").Split('\n').First(l => l.StartsWith("grid 1: ")).Substring("grid 1: ".Length);
            ben.Await("button: Forfeit", "pick 1 " + game);
            ann.Watch("button: Forfeit");
            Assert.Contains("label: Press + Hold To Begin Shot", ann.Screen);
        }
    }
}
