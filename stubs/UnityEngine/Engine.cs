// Stand-in for the Unity engine's player loop: the object registry, scene loading, the order of
// Awake / OnEnable / Start / FixedUpdate / Update / coroutines / OnGUI / OnDisable / OnDestroy,
// Destroy at the end of the frame, and Quit. One frame is 0.02 s of unscaled time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
    /// <summary>
    /// Drives scripts by reflection for a host that calls LoadLevel and then Frame repeatedly.
    /// Components added while a scene or a copy is being built wait in pendingAwake and are awoken
    /// together afterwards. Version counts changes, so Broadcast can reuse its per-message list of
    /// receivers. Destroy requests wait in a queue until the end of the frame. Unlike Unity,
    /// nothing renders and no frame is measured: a frame advances time by FrameTime alone, and it
    /// sleeps to match the wall clock only when GAME_REALTIME is 1.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> pendingAwake = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messageCache = new Dictionary<(Type, string, int), MethodInfo>();
        static bool loading;
        static string levelToLoad;
        static float fixedAccumulator;

        /// <summary>Where log, sound and error lines go; the console prints them.</summary>
        public static Action<string> Output = Console.WriteLine;
        /// <summary>Exceptions thrown by the scripts, as the engine's console would list them.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static bool QuitRequested { get; private set; }
        public static bool Paced = Environment.GetEnvironmentVariable("GAME_REALTIME") == "1";
        public static int FrameCount { get; private set; }
        static DateTime pacedStart;

        public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

        internal static IEnumerable<GameObject> SceneObjects() { return objects.ToArray(); }

        /// <summary>Counts changes to the set of objects and components, so a lookup may be cached.</summary>
        internal static int Version { get; private set; }

        internal static void Register(GameObject go) { objects.Add(go); Version++; }

        /// <summary>Takes an object and its children out of the scene, to serve as a prefab.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.isAsset = true;
            objects.Remove(go);
            foreach (Component c in go.components) pendingAwake.Remove(c as Behaviour);
            foreach (Transform child in go.transform.children) MakePrefab(child.gameObject);
            return go;
        }

        internal static void Added(Component c)
        {
            Version++;
            Behaviour b = c as Behaviour;
            if (b == null || c.owner.isAsset) return;
            if (loading) pendingAwake.Add(b);
            else Awaken(b);
        }

        static void Awaken(Behaviour b)
        {
            if (b.awoken || b.destroyed || !b.gameObject.activeInHierarchy) return;
            b.awoken = true;
            Version++;
            if (!(b is MonoBehaviour)) return;
            Call(b, "Awake", null);
            if (b.enabled && !b.destroyed) Call(b, "OnEnable", null);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (wasActive == go.activeInHierarchy) return;
            foreach (Component c in Tree(go))
            {
                Behaviour b = c as Behaviour;
                if (b == null || !b.enabled) continue;
                if (!wasActive) { if (!b.awoken) Awaken(b); else Call(b, "OnEnable", null); }
                else if (b.awoken) { Call(b, "OnDisable", null); if (b is MonoBehaviour) StopCoroutines((MonoBehaviour)b); }
            }
        }

        static List<Component> Tree(GameObject go)
        {
            List<Component> all = new List<Component>(go.components);
            foreach (Transform child in go.transform.children) all.AddRange(Tree(child.gameObject));
            return all;
        }

        /// <summary>Loads a scene at once: the host's first scene, or a test's.</summary>
        public static void LoadLevel(string name)
        {
            QuitRequested = false;
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            objects.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            Application.loadedLevelName = name;
            Time.timeSinceLevelLoad = 0;
            loading = true;
            try { scenes[name](); }
            finally { loading = false; }
            foreach (Behaviour b in pendingAwake.ToArray()) Awaken(b);
            pendingAwake.Clear();
        }

        internal static void RequestLevel(string name) { levelToLoad = name; }
        internal static void RequestQuit() { QuitRequested = true; }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Frame()
        {
            if (Paced)
            {
                if (FrameCount == 0) pacedStart = DateTime.UtcNow;
                double due = (FrameCount + 1) * FrameTime - (DateTime.UtcNow - pacedStart).TotalSeconds;
                if (due > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(due));
            }
            FrameCount++;
            Time.BeginFrame(FrameTime);
            Input.BeginFrame();

            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    Call(mb, "Start", null);
                }
            }

            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }

            Broadcast("Update");
            StepCoroutines();
            Broadcast("LateUpdate");

            Gui.BeginPass();
            // Each script's OnGUI runs once per frame here. Unity calls it at least twice per
            // frame, for layout and for repaint, and again for each input event.
            Broadcast("OnGUI");
            Gui.EndPass();

            EndOfFrame();
        }

        static void EndOfFrame()
        {
            foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
            {
                if (d.Value > Time.time) continue;
                destroyQueue.Remove(d);
                DestroyNow(d.Key);
            }
            if (levelToLoad != null)
            {
                string name = levelToLoad;
                levelToLoad = null;
                LoadLevel(name);
            }
            // Quitting only raises QuitRequested and sends OnApplicationQuit at the end of the
            // frame. Frames keep running until the caller checks the flag, whereas a Unity player
            // exits.
            if (QuitRequested)
            {
                foreach (MonoBehaviour mb in Behaviours()) Call(mb, "OnApplicationQuit", null);
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) list.Add((MonoBehaviour)c);
            return list;
        }

        static readonly Dictionary<string, List<KeyValuePair<MonoBehaviour, MethodInfo>>> receivers = new Dictionary<string, List<KeyValuePair<MonoBehaviour, MethodInfo>>>();
        static int receiversVersion = -1;

        /// <summary>Calls a message on every enabled, started script that has it.</summary>
        static void Broadcast(string message)
        {
            if (receiversVersion != Version) { receivers.Clear(); receiversVersion = Version; }
            List<KeyValuePair<MonoBehaviour, MethodInfo>> list;
            if (!receivers.TryGetValue(message, out list))
            {
                list = new List<KeyValuePair<MonoBehaviour, MethodInfo>>();
                foreach (MonoBehaviour mb in Behaviours())
                {
                    MethodInfo m = FindMessage(mb.GetType(), message, 0);
                    if (m != null) list.Add(new KeyValuePair<MonoBehaviour, MethodInfo>(mb, m));
                }
                receivers[message] = list;
            }
            foreach (KeyValuePair<MonoBehaviour, MethodInfo> r in list.ToArray())
            {
                MonoBehaviour mb = r.Key;
                if (!mb.enabled || !mb.started || mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
                if (message == "OnGUI") Gui.BeginScript();
                Invoke(mb, r.Value, null);
            }
        }

        /// <summary>Finds a method by name, whatever its visibility, with the given number of parameters
        /// or, failing that, any number.</summary>
        internal static MethodInfo FindMessage(Type type, string name, int argCount)
        {
            (Type, string, int) key = (type, name, argCount);
            MethodInfo found;
            if (messageCache.TryGetValue(key, out found)) return found;
            MethodInfo any = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    if (m.GetParameters().Length == argCount) { found = m; break; }
                    if (any == null && m.GetParameters().Length <= 1) any = m;
                }
            }
            found = found ?? any;
            messageCache[key] = found;
            return found;
        }

        /// <summary>Calls a message on a component; a returned IEnumerator runs as a coroutine.
        /// Returns whether the component has such a method.</summary>
        internal static bool Call(Component c, string name, object[] args)
        {
            MethodInfo m = FindMessage(c.GetType(), name, args == null ? 0 : args.Length);
            if (m == null) return false;
            int count = m.GetParameters().Length;
            Invoke(c, m, count == 0 ? null : args != null && args.Length == count ? args : new object[count]);
            return true;
        }

        static void Invoke(Component c, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(c, args);
                if (result is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)result);
            }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Output("error: " + e.GetType().Name + ": " + e.Message + " " + FirstFrame(e));
        }

        static string FirstFrame(Exception e)
        {
            string trace = e.StackTrace ?? string.Empty;
            int at = trace.IndexOf(" at ");
            int end = trace.IndexOf('\n', Math.Max(at, 0));
            return at < 0 ? string.Empty : "(" + trace.Substring(at + 4, (end < 0 ? trace.Length : end) - at - 4).Trim() + ")";
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.stack.Push(routine);
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == (object)owner) { co.done = true; coroutines.Remove(co); }
        }

        static void StepCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.lastStepFrame == FrameCount) continue;
                if (co.owner.destroyed) { co.done = true; continue; }
                if (Ready(co)) Step(co);
            }
            coroutines.RemoveAll(co => co.done);
        }

        static bool Ready(Coroutine co)
        {
            object w = co.waitingFor;
            if (w is WaitForSeconds) return Time.time >= co.resumeAt;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (w is WWW) { ((WWW)w).Wait(); return true; }
            return true;
        }

        static void Step(Coroutine co)
        {
            co.lastStepFrame = FrameCount;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); co.done = true; return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                co.waitingFor = y;
                if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
                return;
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            Version++;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyNow(c);
                go.destroyed = true;
                objects.Remove(go);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                return;
            }
            Component comp = (Component)obj;
            Behaviour b = comp as Behaviour;
            if (b != null && b.awoken && b is MonoBehaviour)
            {
                if (b.enabled && comp.gameObject.activeInHierarchy) Call(b, "OnDisable", null);
                Call(b, "OnDestroy", null);
                StopCoroutines((MonoBehaviour)b);
            }
            comp.destroyed = true;
            comp.gameObject.components.Remove(comp);
        }

        /// <summary>Instantiate: a copy of the object and its children, each component a copy of the
        /// original's with its fields; references into the copied hierarchy point at the copies.</summary>
        internal static GameObject Copy(GameObject source, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasLoading = loading;
            loading = true;
            GameObject copy;
            try
            {
                copy = CopyTree(source, null, map);
                copy.name = source.name + "(Clone)";
                copy.transform.position = position;
                copy.transform.rotation = rotation;
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    Component from = pair.Key as Component;
                    if (from == null || from is Transform) continue;
                    for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    {
                        bool engineType = t.Assembly == typeof(Engine).Assembly;
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            // Public and [SerializeField] fields are copied as references, so
                            // original and copy share one list or array. Fields of types Unity
                            // cannot serialize, such as dictionaries, are copied too, as are
                            // public fields marked [NonSerialized]. Unity instead gives the copy
                            // its own lists and arrays and leaves those fields at their defaults.
                            // Fields declared in engine-assembly types are copied whatever their
                            // visibility.
                            if (!engineType && !f.IsPublic && f.GetCustomAttributes(typeof(SerializeField), true).Length == 0) continue;
                            object value = f.GetValue(from);
                            Object target;
                            if (value is Object && map.TryGetValue((Object)value, out target)) value = target;
                            f.SetValue(pair.Value, value);
                        }
                    }
                }
            }
            finally { loading = wasLoading; }
            if (!wasLoading)
            {
                foreach (Behaviour b in pendingAwake.ToArray()) Awaken(b);
                pendingAwake.Clear();
            }
            return copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component made = copy.AddComponent(c.GetType());
                if (c is Behaviour) ((Behaviour)made).enabled = ((Behaviour)c).enabled;
                map[c] = made;
            }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }
    }
}
