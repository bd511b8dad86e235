// The engine stand-in's loop: the scene's roots, frames (Start, Update, coroutines, Invoke, LateUpdate), Destroy after
// LateUpdate and before the end-of-frame coroutines, and scene loading from the table that the host (the player) installs.
// Not part of Unity's API: the host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class Timer
        {
            internal float at;
            internal float repeat;
            internal Action action;
            internal bool cancelled;
            internal MonoBehaviour owner;
            internal string method;
        }

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static bool inFrame;
        static bool loading;

        // The player's scene table: scene name → builds that scene's root objects.
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        public static string ActiveScene { get; private set; } = "";

        public static event Action<string> SceneLoaded;

        public static IEnumerable<GameObject> Roots()
        {
            return roots.Where(r => !r.destroyed).ToList();
        }

        internal static IEnumerable<GameObject> AllObjects()
        {
            var all = new List<GameObject>();
            foreach (GameObject r in Roots())
                Collect(r.transform, all);
            return all;
        }

        static void Collect(Transform t, List<GameObject> all)
        {
            if (t.gameObject.destroyed)
                return;
            all.Add(t.gameObject);
            foreach (Transform c in t.children)
                Collect(c, all);
        }

        internal static void AddRoot(GameObject go)
        {
            if (!go.asset && !roots.Contains(go))
                roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        // Clears every object, timer and scene: a fresh start for the host or a test.
        public static void Reset()
        {
            // Objects made while tearing down (e.g. by an OnDestroy that posts a report) go too.
            for (int i = 0; i < 3 && roots.Count > 0; i++)
                foreach (GameObject r in roots.ToList())
                    DestroyNow(r);
            roots.Clear();
            timers.Clear();
            destroyQueue.Clear();
            pendingScene = null;
            loading = false;
            ActiveScene = "";
        }

        public static void LoadScene(string name)
        {
            if (inFrame || loading)
                pendingScene = name;
            else
                LoadSceneNow(name);
        }

        // A load asked for while a scene loads (e.g. from OnDestroy) comes after it.
        static void LoadSceneNow(string name)
        {
            loading = true;
            foreach (GameObject r in roots.ToList())
                if (!r.keepOnLoad)
                    DestroyNow(r);
            ActiveScene = name;
            Console.WriteLine("scene: " + name);
            if (Scenes.TryGetValue(name, out Action build))
                build();
            else
                Debug.LogError("Scene '" + name + "' is not in the player's scene table.");
            loading = false;
            SceneLoaded?.Invoke(name);
            if (pendingScene != null && !inFrame)
            {
                string next = pendingScene;
                pendingScene = null;
                LoadSceneNow(next);
            }
        }

        // One frame of dt seconds.
        public static void Frame(float dt)
        {
            inFrame = true;
            try
            {
                Time.Advance(dt);
                List<MonoBehaviour> behaviours = Running();
                foreach (MonoBehaviour b in behaviours)
                    if (b.running && !b.started)
                    {
                        b.started = true;
                        Call(b, "Start", null, false);
                    }
                // FixedUpdate runs exactly once per frame whatever fixedDeltaTime is, and
                // Time.deltaTime inside it is still the frame's step; Unity calls FixedUpdate zero
                // or more times per frame at fixedDeltaTime intervals and gives fixedDeltaTime as
                // deltaTime there.
                foreach (MonoBehaviour b in behaviours)
                    if (b.running)
                        Call(b, "FixedUpdate", null, false);
                foreach (MonoBehaviour b in behaviours)
                    if (b.running)
                        Call(b, "Update", null, false);
                RunTimers();
                foreach (MonoBehaviour b in AllBehaviours())
                    foreach (Coroutine co in b.coroutines.ToList())
                        co.Step();
                foreach (MonoBehaviour b in Running())
                    if (b.running && b.started)
                        Call(b, "LateUpdate", null, false);
                foreach (Object o in destroyQueue.ToList())
                    DestroyNow(o);
                destroyQueue.Clear();
                foreach (MonoBehaviour b in AllBehaviours())
                    foreach (Coroutine co in b.coroutines.ToList())
                        co.Step(true);
            }
            finally
            {
                inFrame = false;
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadSceneNow(name);
            }
        }

        // Runs frames of 1/30 s for the given game time, pausing a little each frame so that network replies can arrive.
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += 1f / 30f)
            {
                Frame(1f / 30f);
                Thread.Sleep(1);
            }
        }

        // Runs frames until the condition holds or the time is up (in game time, and at least half of it in real time,
        // so that network replies on a loaded machine can arrive); true when it held.
        public static bool RunUntil(Func<bool> condition, float seconds = 10f)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            for (float t = 0; t < seconds || clock.Elapsed.TotalSeconds < seconds / 2; t += 1f / 30f)
            {
                if (condition())
                    return true;
                Frame(1f / 30f);
                Thread.Sleep(2);
            }
            return condition();
        }

        static List<MonoBehaviour> AllBehaviours()
        {
            return AllObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        static List<MonoBehaviour> Running()
        {
            return AllBehaviours().Where(b => b.running).ToList();
        }

        internal static Timer Later(float delay, Action action, float repeat = 0f, MonoBehaviour owner = null, string method = null)
        {
            var t = new Timer { at = Time.time + delay, action = action, repeat = repeat, owner = owner, method = method };
            timers.Add(t);
            return t;
        }

        static void RunTimers()
        {
            foreach (Timer t in timers.ToList())
            {
                if (t.cancelled || (t.owner != null && t.owner.destroyed))
                {
                    timers.Remove(t);
                    continue;
                }
                if (Time.time < t.at)
                    continue;
                if (t.owner != null && !t.owner.running)
                    continue;
                if (t.repeat > 0f)
                    t.at += t.repeat;
                else
                {
                    timers.Remove(t);
                    t.owner?.invokes.Remove(t);
                }
                try
                {
                    t.action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!destroyQueue.Contains(obj))
                destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList())
                    DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList())
                    DestroyComponent(c);
                go.destroyed = true;
                if (go.transform.parentField != null)
                    go.transform.parentField.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform)
                    DestroyNow(c.gameObject);
                else
                {
                    DestroyComponent(c);
                    c.gameObject.components.Remove(c);
                }
            }
            else
                obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.running)
            {
                c.running = false;
                (c as MonoBehaviour)?.StopAllCoroutines();
                Call(c, "OnDisable", null, false);
            }
            // Once only, even when OnDestroy loads a scene that destroys this object again.
            if (c.awoken && !c.destroying)
            {
                c.destroying = true;
                Call(c, "OnDestroy", null, false);
            }
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                mb.CancelInvoke();
            }
            c.destroyed = true;
        }

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m))
                return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition);
            methods[(type, name)] = m;
            return m;
        }

        // Calls a message method by name, public or not, with no argument or one; a returned IEnumerator runs as a coroutine.
        internal static bool Call(object target, string name, object arg, bool withArg)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null)
                return false;
            try
            {
                object result = m.Invoke(target, Args(m, arg));
                if (result is IEnumerator routine && target is MonoBehaviour mb)
                    mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static object Invoke(object target, string name, object arg)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null)
                throw new MissingMethodException(target.GetType().Name, name);
            return m.Invoke(target, Args(m, arg));
        }

        static object[] Args(MethodInfo m, object arg)
        {
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 0)
                return null;
            Type pt = ps[0].ParameterType;
            if (arg == null && pt.IsValueType)
                arg = Activator.CreateInstance(pt);
            else if (arg != null && !pt.IsInstanceOfType(arg) && arg is IConvertible)
                arg = Convert.ChangeType(arg, pt);
            return new[] { arg };
        }
    }

    public static class Time
    {
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeSinceLevelLoad
        {
            // Never reset on a scene load in this stub, so it always equals time; in Unity it
            // counts from the start of the last loaded level.
            get { return time; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)clock.Elapsed.TotalSeconds; }
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }
}
