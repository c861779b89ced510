// Stand-in for the game engine's player loop. The start (play/) registers a scene loader, builds scenes and calls Frame.
// A fixed time step keeps runs repeatable: Awake, Start, Update, coroutines, LateUpdate, OnGUI, then destroys and level loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal bool done;
        internal int resumeFrame;
        internal float resumeTime;
        internal Coroutine waitFor;
    }

    public static class Engine
    {
        /// <summary>Game time that one frame moves on at a time scale of 1.</summary>
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> doomed = new List<(Object, float)>();
        internal static bool loading;
        internal static bool quit;
        static object pendingLevel;

        /// <summary>The builder of the named scene, or null when there is no such scene.</summary>
        public static Func<string, Action> SceneLoader;
        /// <summary>The scene names by build index.</summary>
        public static string[] BuildOrder = new string[0];
        /// <summary>Prefabs and assets that Resources.Load finds by name.</summary>
        public static readonly Dictionary<string, Object> Resources = new Dictionary<string, Object>();
        public static bool Quitting => quit;

        internal static IEnumerable<GameObject> Live() => objects.Where(g => g.Live).ToList();
        /// <summary>Every object, prefabs kept aside too.</summary>
        public static List<GameObject> AllObjects => objects.Where(g => !g.destroyed).ToList();
        public static IEnumerable<GameObject> Objects => objects.Where(g => !g.prefab && !g.destroyed).ToList();

        /// <summary>Drops every object and state, as at the start of a run.</summary>
        public static void Reset()
        {
            objects.Clear(); coroutines.Clear(); doomed.Clear(); Resources.Clear();
            quit = false; pendingLevel = null; loading = false;
            Time.Reset(); Input.Reset(); GUI.Reset(); Audio.playing.Clear(); Application.loadedLevelName = null;
        }

        /// <summary>Keeps an object tree aside as a prefab: it never runs and is found only through references and Resources.</summary>
        public static GameObject KeepAside(GameObject go)
        {
            foreach (var t in go.transform.SelfAndDescendants()) t.gameObject.prefab = true;
            return go;
        }

        /// <summary>Loads a scene at once through the scene loader, then wakes its objects.</summary>
        public static bool Load(string scene)
        {
            var build = SceneLoader?.Invoke(scene);
            if (build == null) { Debug.LogError("Level '" + scene + "' couldn't be loaded because it has not been added to the build settings."); return false; }
            foreach (var go in objects.ToList())
                if (!go.transform.root.gameObject.keep) Kill(go);
            objects.RemoveAll(g => g.destroyed);
            coroutines.RemoveAll(c => !c.owner);
            Resources.Clear();
            loading = true;
            try { build(); }
            finally { loading = false; }
            Application.loadedLevelName = scene;
            foreach (var go in objects.ToList()) Activated(go);
            return true;
        }

        internal static void RequestLoad(object level) => pendingLevel = level;

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            Time.Advance();
            StartPending();
            // Frame runs no FixedUpdate and no physics step, unlike Unity, which calls FixedUpdate
            // on its fixed timestep alongside Update.
            Phase("Update");
            RunCoroutines();
            Phase("LateUpdate");
            GUI.BeginFrame();
            // OnGUI runs once a frame here, while Unity calls it once per GUI event, so at least
            // twice a frame for layout and repaint.
            Phase("OnGUI");
            GUI.EndFrame();
            Input.EndFrame();
            foreach (var d in doomed.ToList())
                if (d.time <= Time.time) { doomed.Remove(d); DestroyNow(d.obj); }
            objects.RemoveAll(g => g.destroyed);
            if (pendingLevel != null)
            {
                var level = pendingLevel; pendingLevel = null;
                Load(level is int i ? (i < BuildOrder.Length ? BuildOrder[i] : "#" + i) : (string)level);
            }
        }

        /// <summary>Start on every enabled, live script that has not had it.</summary>
        internal static void StartPending()
        {
            foreach (var b in Behaviours())
                if (!b.started && b.enabled && b.gameObject.Live) { b.started = true; Run(b, "Start"); }
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.ToList().Where(g => g.Live).SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).ToList();

        static void Phase(string method)
        {
            foreach (var b in Behaviours())
                if (b && b.started && b.enabled && b.gameObject.Live) Run(b, method);
        }

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo Message(Type t, string name)
        {
            if (!messages.TryGetValue((t, name), out var m))
                messages[(t, name)] = m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return m;
        }

        static void Run(MonoBehaviour b, string method)
        {
            var m = Message(b.GetType(), method);
            if (m == null) return;
            var r = Call(b, m, null);
            if (r is IEnumerator e) StartCoroutine(b, e, null);
        }

        /// <summary>Awake for a script that has not had it, on a live object.</summary>
        internal static void Wake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Run(b, "Awake");
        }

        /// <summary>An object became active or was made: Awake on every live script in its tree that has not had it.</summary>
        internal static void Activated(GameObject go)
        {
            if (loading) return;
            foreach (var t in go.transform.SelfAndDescendants())
                if (t.gameObject.Live)
                    foreach (var b in t.gameObject.components.OfType<MonoBehaviour>().ToList()) Wake(b);
        }

        /// <summary>An object went inactive: the coroutines of its scripts end.</summary>
        internal static void Deactivated() => coroutines.RemoveAll(c => !c.owner || !c.owner.gameObject.activeInHierarchy);

        internal static object Call(MonoBehaviour b, MethodInfo m, object value)
        {
            try
            {
                var ps = m.GetParameters();
                return m.Invoke(b, ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static MethodInfo FindMethod(Type t, string name, object value)
        {
            var ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(m => m.Name == name && m.GetParameters().Length <= 1).ToList();
            return ms.FirstOrDefault(m => m.GetParameters().Length == (value == null ? 0 : 1)
                && (value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value))) ?? ms.FirstOrDefault();
        }

        /// <summary>Calls the method on every script of the object; answers whether any had it.</summary>
        internal static bool Deliver(GameObject go, string name, object value)
        {
            bool any = false;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            {
                var m = FindMethod(b.GetType(), name, value);
                if (m == null) continue;
                any = true;
                if (Call(b, m, value) is IEnumerator e) StartCoroutine(b, e, name);
            }
            return any;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var c = new Coroutine { owner = owner, routine = routine, name = name };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return c;
            }
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { c.done = true; coroutines.Remove(c); return; }
            c.waitFor = null;
            c.resumeFrame = Time.frameCount + 1;
            c.resumeTime = 0;
            switch (c.routine.Current)
            {
                case WaitForSeconds w: c.resumeTime = Time.time + w.seconds; break;
                case Coroutine other: c.waitFor = other; break;
                case IEnumerator nested: c.waitFor = StartCoroutine(c.owner, nested, null); break;
            }
        }

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToList())
            {
                if (!coroutines.Contains(c)) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
                if (Time.frameCount < c.resumeFrame || Time.time < c.resumeTime || (c.waitFor != null && !c.waitFor.done)) continue;
                Step(c);
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj) doomed.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go) { go.transform.parent?.children.Remove(go.transform); Kill(go); }
            else if (obj is Component c) { c.gameObject.components.Remove(c); c.destroyed = true; }
            else obj.destroyed = true;
        }

        /// <summary>
        /// Kill only marks objects and components destroyed and calls no OnDisable or OnDestroy,
        /// unlike Unity, which calls OnDestroy on the scripts of destroyed active objects.
        /// </summary>
        static void Kill(GameObject go)
        {
            foreach (var t in go.transform.SelfAndDescendants().ToList())
            {
                foreach (var c in t.gameObject.components) c.destroyed = true;
                t.gameObject.destroyed = true;
            }
        }

        public static void Quit() => quit = true;
    }
}
