// The text console through which the program is used: it prints the screen (the GUI recorder's
// lines) after each command and turns the commands into the engine's input.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
    /// <summary>
    /// Drives the engine from lines of text. Each command maps to GUI or input calls, runs frames,
    /// and then prints the GUI recorder's lines.
    /// </summary>
    public class TextConsole
    {
        /// <summary>Time run after a GUI command, so the next menu has finished sliding in.</summary>
        const float SettleSeconds = 1.2f;
        readonly TextWriter output;

        public TextConsole(TextWriter output)
        {
            this.output = output;
            // Engine lines go to the same writer as the echoed commands and screens, so they
            // appear in order between them.
            Engine.Output = line => output.WriteLine(line);
        }

        public void Load(string scene)
        {
            Engine.LoadLevel(scene);
            // Frames are run before Show so the first menu has been drawn and has settled.
            Run(SettleSeconds);
            Show();
        }

        /// <summary>Reads commands until "quit", the end of the input or the program's own Quit;
        /// between commands the game keeps running in real time.</summary>
        public int Run(TextReader input)
        {
            BlockingCollection<string> lines = new BlockingCollection<string>();
            // Input is read on its own thread so the game keeps running frames while no line has
            // arrived.
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null) lines.Add(line);
                lines.CompleteAdding();
            });
            // A background thread does not keep the process alive while it is blocked in ReadLine.
            reader.IsBackground = true;
            reader.Start();
            while (!Engine.QuitRequested)
            {
                string line;
                // Waits about one frame's time for a line. With a FrameTime of 0.02 it waits 20
                // ms, then runs a frame instead.
                if (lines.TryTake(out line, (int)(Engine.FrameTime * 1000)))
                {
                    if (!Execute(line)) break;
                }
                else if (lines.IsCompleted) break;
                else Engine.Frame();
            }
            // Marks an exit that came from the game itself rather than from a command.
            if (Engine.QuitRequested) output.WriteLine("quit");
            return 0;
        }

        /// <summary>Runs one command; false once the program is to end.</summary>
        public bool Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0) return true;
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
            // Split into at most two parts, so text after the number keeps its spaces: "pick 2 New
            // Game" gives "2" and "New Game".
            string[] args = rest.Split(new[] { ' ' }, 2);
            // Echoed before running, so any error message follows the line it is about.
            output.WriteLine("> " + line);
            try
            {
                switch (command)
                {
                    case "click":
                        // A trailing " @K" picks the K-th match: "click Play @1" clicks "Play"
                        // with index 1. If K is not a number, the whole text is kept and the index
                        // is 0.
                        int at = rest.LastIndexOf(" @", StringComparison.Ordinal);
                        int index = 0;
                        if (at >= 0 && int.TryParse(rest.Substring(at + 2), out index)) rest = rest.Substring(0, at);
                        else index = 0;
                        Gui.Click(rest, index);
                        Run(SettleSeconds);
                        break;
                    case "pick":
                        Gui.Pick(int.Parse(args[0]), args.Length > 1 ? args[1] : string.Empty);
                        Run(SettleSeconds);
                        break;
                    case "type":
                        Gui.Type(int.Parse(args[0]), args.Length > 1 ? args[1] : string.Empty);
                        Run(SettleSeconds);
                        break;
                    case "slide":
                        Gui.Slide(int.Parse(args[0]), float.Parse(args[1], CultureInfo.InvariantCulture));
                        Run(SettleSeconds);
                        break;
                    case "key":
                        Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
                        Run(SettleSeconds);
                        break;
                    case "mouse":
                        Input.SetMouse(float.Parse(args[0], CultureInfo.InvariantCulture), float.Parse(args[1], CultureInfo.InvariantCulture));
                        // Run(0) still runs one frame, so the new mouse or button state is seen.
                        Run(0);
                        break;
                    case "press":
                    case "release":
                        Input.SetButton(command == "press");
                        Run(0);
                        break;
                    case "wait":
                        Run(float.Parse(rest, CultureInfo.InvariantCulture));
                        break;
                    case "look":
                        Look(rest);
                        // Returns before Show, so the screen is not printed again after a look.
                        return true;
                    case "show":
                        break;
                    case "quit":
                        return false;
                    default:
                        output.WriteLine("commands: click TEXT [@K], pick N TEXT, type N TEXT, slide N VALUE, mouse X Y, press, release, key NAME, wait SECONDS, look NAME, show, quit");
                        return true;
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                output.WriteLine("cannot read \"" + line + "\": " + e.Message);
                return true;
            }
            Show();
            // Returns false when the command made the game quit, so the read loop stops.
            return !Engine.QuitRequested;
        }

        /// <summary>Runs frames for that much unscaled time (at least one), until the program quits.</summary>
        public void Run(float seconds)
        {
            // At 0.02 seconds a frame, 1.2 seconds runs 60 frames. Zero or a tiny value still runs
            // one.
            int frames = Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime));
            for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Frame();
        }

        public void Show()
        {
            output.WriteLine("----");
            foreach (string line in Gui.Screen) output.WriteLine(line);
        }

        /// <summary>The renderer stand-in's view of one object.</summary>
        void Look(string name)
        {
            GameObject go = GameObject.Find(name);
            if (go == null)
            {
                output.WriteLine("look: no object \"" + name + "\"");
                return;
            }
            Transform t = go.transform;
            output.WriteLine("look " + name + ": position " + t.position + ", rotation " + t.eulerAngles + ", scale " + t.localScale + (go.activeInHierarchy ? ", active" : ", inactive"));
            // With no main camera the point is zero. A z of zero or less, at or behind the camera,
            // prints no screen position.
            Vector3 seen = Camera.main == null ? Vector3.zero : Camera.main.WorldToScreenPoint(t.position);
            if (seen.z > 0) output.WriteLine("  on screen at (" + Math.Round(seen.x) + ", " + Math.Round(seen.y) + ")");
            Renderer renderer = go.renderer;
            if (renderer != null)
            {
                MeshFilter filter = go.GetComponent<MeshFilter>();
                Material material = renderer.material;
                output.WriteLine("  renderer " + (renderer.enabled ? "shown" : "hidden")
                    + (filter != null && filter.mesh != null ? ", mesh " + filter.mesh.name : string.Empty)
                    + ", material " + material.name + " " + material.color
                    + (material.mainTexture != null ? ", texture " + material.mainTexture.name : string.Empty)
                    + ", offset " + material.GetTextureOffset("_MainTex"));
            }
            if (go.light != null) output.WriteLine("  light " + (go.light.enabled ? "on" : "off"));
            if (go.animation != null) output.WriteLine("  animations playing: " + string.Join(", ", go.animation.Playing));
            List<string> playing = new List<string>();
            foreach (Component c in go.GetComponents(typeof(AudioSource)))
                if (((AudioSource)c).isPlaying) playing.Add(((AudioSource)c).clip != null ? ((AudioSource)c).clip.name : name);
            if (playing.Count > 0) output.WriteLine("  audio playing: " + string.Join(", ", playing));
        }
    }
}
