// Stand-in for the Unity engine's static services the scripts call: Time, Screen, Input, Debug,
// Application, PlayerPrefs (kept in a file named by GAME_PREFS), Random, Resources (blank
// placeholders of the asked type) and Security.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1;
        public static float deltaTime { get; private set; }
        /// <summary>
        /// This stub gives the frame loop's fixed step and has no setter, while Unity's
        /// fixedDeltaTime can be set by scripts.
        /// </summary>
        public static float fixedDeltaTime { get { return Engine.FrameTime; } }
        public static float time { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get { return scale; } set { scale = Math.Max(0, value); } }

        internal static void BeginFrame(float unscaled)
        {
            realtimeSinceStartup += unscaled;
            deltaTime = unscaled * scale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
        }
    }

    public static class Screen
    {
        public static int width = 1366;
        public static int height = 768;
        public static bool showCursor = true;
        public static bool lockCursor;
    }

    public enum KeyCode { None, Return, Escape, Space, Backspace, Tab }

    /// <summary>The pointer, left button and keys, set by the console's mouse, press, release and key
    /// commands.</summary>
    public static class Input
    {
        static bool held, wasHeld, reset;
        static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Only button 0 can be read here, so a right or middle button always reads as up; Unity
        /// reports every mouse button.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held && !reset; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld && !reset; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld && !reset; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key) && !reset; }
        public static void ResetInputAxes() { reset = true; }

        public static void SetMouse(float x, float y) { mousePosition = new Vector3(x, y, 0); }
        public static void SetButton(bool down) { held = down; }
        public static void PressKey(KeyCode key) { keysNext.Add(key); }

        static bool heldLastFrame;
        internal static void BeginFrame()
        {
            wasHeld = heldLastFrame;
            heldLastFrame = held;
            reset = false;
            keysDown.Clear();
            keysDown.UnionWith(keysNext);
            keysNext.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Output("log: " + message); }
        /// <summary>
        /// Prints with the same "log: " prefix as Log, so errors can't be told apart from plain
        /// messages, whereas Unity marks them as errors.
        /// </summary>
        public static void LogError(object message) { Engine.Output("log: " + message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, LinuxPlayer, WindowsWebPlayer }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        /// <summary>
        /// Fixed at LinuxPlayer whatever machine runs it, so any script branching on the editor or
        /// web player always takes the Linux path.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string absoluteURL { get { return string.Empty; } }

        public static void LoadLevel(string name) { Engine.RequestLevel(name); }
        public static void Quit() { Engine.RequestQuit(); }
        public static void ExternalCall(string functionName, params object[] args)
        {
            Engine.Output("external: " + functionName + "(" + string.Join(", ", args) + ")");
        }
        public static void ExternalEval(string script) { Engine.Output("external: " + script); }
    }

    /// <summary>Saved at each change to the file that GAME_PREFS names (PlayerPrefs.txt by default),
    /// one "kind key=value" line each.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static string FilePath { get { return Environment.GetEnvironmentVariable("GAME_PREFS") ?? "PlayerPrefs.txt"; } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null && loadedFrom == FilePath) return values;
                loadedFrom = FilePath;
                values = new Dictionary<string, object>();
                if (!File.Exists(loadedFrom)) return values;
                foreach (string line in File.ReadAllLines(loadedFrom))
                {
                    int space = line.IndexOf(' '), eq = line.IndexOf('=');
                    if (space < 0 || eq < space) continue;
                    string key = Unescape(line.Substring(space + 1, eq - space - 1));
                    string text = Unescape(line.Substring(eq + 1));
                    switch (line.Substring(0, space))
                    {
                        case "int": values[key] = int.Parse(text, CultureInfo.InvariantCulture); break;
                        case "float": values[key] = float.Parse(text, CultureInfo.InvariantCulture); break;
                        default: values[key] = text; break;
                    }
                }
                return values;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("=", "\\e"); }
        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 'n' ? '\n' : c == 'e' ? '=' : c);
            }
            return b.ToString();
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Writes the whole file at every change; Unity keeps prefs in memory and writes them
            // only on quit or on PlayerPrefs.Save.
            Save();
        }

        static void Save()
        {
            StringBuilder b = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in values)
            {
                string kind = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
                string text = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                b.Append(kind).Append(' ').Append(Escape(pair.Key)).Append('=').Append(Escape(text)).Append('\n');
            }
            File.WriteAllText(loadedFrom, b.ToString());
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); File.WriteAllText(loadedFrom, string.Empty); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0); }
        public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        /// <summary>Seeds the generator, so a test can repeat a run.</summary>
        public static int seed { set { generator = new System.Random(value); } }
        public static float value { get { return (float)generator.NextDouble(); } }
        public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
        /// <summary>
        /// The result can never equal max, because NextDouble stays below 1; Unity's float Range
        /// can also return max itself.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Texture2D)); }
        public static Object Load(string path, Type type)
        {
            // Never gives null: any path gives a blank object of the asked type, named by the
            // path, whereas Unity gives null when nothing is found there.
            Object placeholder = (Object)Activator.CreateInstance(type == typeof(Texture) ? typeof(Texture2D) : type, true);
            placeholder.name = path;
            return placeholder;
        }
    }

    /// <summary>A web player's socket policy check; nothing here needs one, so it connects nowhere.</summary>
    public static class Security
    {
        public static bool PrefetchSocketPolicy(string ip, int atPort) { return true; }
    }
}
