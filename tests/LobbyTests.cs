/*
 * Starts two copies of the game as separate processes against a local SmartFox server and checks
 * that players using different locales meet in the lobby, chat, start a match and see the same
 * ball. Each Copy runs Runner.dll with its own temporary prefs file and locale, and gathers stdout
 * into a locked buffer. Await sends commands and polls the whole output, while Watch asks for the
 * screen again until the latest screen shows the text. A third client built on the SmartFox API
 * creates a room first, so the lobby also lists a room. Position makes look lines from both
 * locales comparable.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using Xunit;

public class LobbyTests
{
    /// <summary>A copy of the game in its own process, paced to real time, run through the console.</summary>
    sealed class Copy : IDisposable
    {
        readonly Process process;
        /// <summary>
        /// Filled on the process's output-reading thread and read on the test thread, so every
        /// access locks on this builder.
        /// </summary>
        readonly StringBuilder output = new StringBuilder();

        public Copy(int serverPort, string language = "C.UTF-8")
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Runner.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            // A fresh temporary prefs file per copy keeps one copy's saved profile from leaking
            // into the other.
            start.Environment["GAME_PREFS"] = Path.GetTempFileName();
            start.Environment["GAME_REALTIME"] = "1";
            start.Environment["LANG"] = language;
            start.Environment["SFS_PORT"] = serverPort.ToString();
            start.Environment["SCORE_URL"] = "http://127.0.0.1:18099/";
            process = Process.Start(start);
            // Each line is appended with a newline, so awaited texts such as "box: Ann\n" match
            // only a whole line.
            process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            process.BeginOutputReadLine();
        }

        public string Output { get { lock (output) return output.ToString(); } }
        /// <summary>
        /// The latest screen is the tail after the last "----" marker, so at least one marker must
        /// already be in the output.
        /// </summary>
        public string Screen { get { string all = Output; return all.Substring(all.LastIndexOf("----", StringComparison.Ordinal)); } }

        /// <summary>Sends the commands and waits until the output shows the text.</summary>
        public string Await(string text, params string[] commands)
        {
            foreach (string command in commands) process.StandardInput.WriteLine(command);
            // Polls every 100 ms for up to 300 rounds, about 30 seconds, over the whole output; if
            // the text never comes, the Assert fails the test.
            for (int i = 0; i < 300 && !Output.Contains(text); i++) Thread.Sleep(100);
            Assert.Contains(text, Output);
            return Screen;
        }

        /// <summary>Shows the screen again until it has the text.</summary>
        public string Watch(string text)
        {
            // Up to 60 "show" commands half a second apart, about 30 seconds; only the latest
            // screen counts, so a change pushed by the other client shows up only after a redraw.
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
            // Kills a still-running copy and waits for it, so no process outlives the test.
            if (!process.HasExited) process.Kill();
            process.WaitForExit();
        }
    }

    /// <summary>The position that a look line shows, with decimal commas read as points.</summary>
    static string Position(string screen)
    {
        string look = screen.Substring(screen.LastIndexOf("look Ball: position ", StringComparison.Ordinal));
        // Cuts the line at ", rotation" and turns a comma between two digits into a point, so the
        // de_DE copy's "1,5" becomes "1.5"; the ", " between coordinates is not changed because a
        // space follows the comma.
        return Regex.Replace(look.Substring(0, look.IndexOf(", rotation", StringComparison.Ordinal)), @"(\d),(\d)", "$1.$2");
    }

    [Fact]
    public void TwoPlayersInOtherLocalesMeetInTheLobbyBesideAShortNamedRoomChatAndStartAMatch()
    {
        using (Server server = new Server("SmartFoxServer", 27016, new Dictionary<string, string>()))
        using (Copy ann = new Copy(27016))
        using (Copy ben = new Copy(27016, "de_DE.UTF-8"))
        {
            SmartFox other = new SmartFox();
            bool added = false;
            // Chained listeners: connecting logs in as Cy to the SimpleChat zone, login creates
            // room "Bar" for up to 10 users, and ROOM_ADD sets the flag.
            other.AddEventListener(SFSEvent.CONNECTION, e => other.Send(new LoginRequest("Cy", string.Empty, "SimpleChat")));
            other.AddEventListener(SFSEvent.LOGIN, e => other.Send(new CreateRoomRequest(new RoomSettings("Bar") { MaxUsers = 10 }, false)));
            other.AddEventListener(SFSEvent.ROOM_ADD, e => added = true);
            other.Connect("127.0.0.1", 27016);
            // ProcessEvents dispatches queued SmartFox events on this thread, so it is pumped up
            // to 100 times, 50 ms apart, about 5 seconds.
            for (int i = 0; i < 100 && !added; i++) { other.ProcessEvents(); Thread.Sleep(50); }
            Assert.True(added);

            // Saves a profile name and opens the online lobby; "box: Ann\n" shows that the name
            // box is on screen.
            ann.Await("box: Ann\n", "click Continue", "type 0 Ann", "click Save", "click Multiplayer", "click Online");
            ben.Await("box: Ben\n", "click Continue", "type 0 Ben", "click Save", "click Multiplayer", "click Online");
            // Ann can see Ben only after both copies have joined the lobby.
            ann.Watch("box: Ben\n");
            ann.Await("Ann: hello", "type 0 hello", "click Send");
            ben.Watch("Ann: hello");
            ann.Await("button: Cancel", "click New game", "click Continue", "click Start");
            // Ben reads the name in grid row 1, the game Ann just created, and picks it to join.
            string game = ben.Watch("grid 1: ").Split('\n').First(l => l.StartsWith("grid 1: ")).Substring("grid 1: ".Length);
            ben.Await("button: Forfeit", "pick 1 " + game);
            ann.Watch("button: Forfeit");
            Assert.Contains("label: Press + Hold To Begin Shot", ann.Screen);
            // Ann aims and holds for one second of real time, because GAME_REALTIME paces both
            // copies to the clock.
            ann.Await("> press", "mouse 683 300", "press", "wait 1");
            string held = Position(ann.Await("look Ball:", "look Ball"));
            // Both copies must report the same held ball position.
            Assert.Equal(held, Position(ben.Await("look Ball:", "look Ball")));
        }
    }
}
