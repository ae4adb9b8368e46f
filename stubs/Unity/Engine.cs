// Stand-in for the Unity engine's player loop: frames, lifecycle messages, coroutines, destroys,
// scene loads and the 2D physics step. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives scenes frame by frame. LoadScene unloads every root, runs the builder registered in
    /// scenes and wakes the new roots. Each Frame sends Start, then FixedUpdate with a
    /// circle-overlap physics step, then Update to live behaviours; it then advances coroutines,
    /// carries out due destroys, loads any pending scene and, when quitting is set, unloads
    /// everything and sets ended. Messages are found by name through reflection and cached per
    /// type, and an exception in a message or coroutine is printed without stopping the frame.
    /// </summary>
    public class Coroutine { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    internal static class Engine
    {
        internal const float FrameTime = 1f / 60f;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float until;
            public AsyncOperation operation;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string activeScene = "";
        internal static bool building, quitting, ended;
        static string pendingScene;
        static readonly List<AsyncOperation> pendingOperations = new List<AsyncOperation>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(Object target, float at)> doomed = new List<(Object, float)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        // The active objects of the scene, parents before their children.
        internal static List<GameObject> Active()
        {
            var found = new List<GameObject>();
            void Walk(GameObject g)
            {
                if (!g.activeSelf) return;
                found.Add(g);
                foreach (Transform child in g.transform.children) Walk(child.gameObject);
            }
            foreach (GameObject root in roots.ToList()) Walk(root);
            return found;
        }

        static List<T> ActiveComponents<T>() => Active().SelectMany(g => g.components.OfType<T>()).ToList();

        static bool Live(MonoBehaviour b) => !b.destroyed && b.gameObject.activeInHierarchy;

        internal static void Send(object target, string message, params object[] args)
        {
            Type type = target.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
                messages[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        internal static void LogException(Exception e) => Console.WriteLine($"{e.GetType().Name}: {e.Message}");

        internal static void Wake(GameObject g)
        {
            if (!g.activeInHierarchy || !roots.Contains(Root(g))) return;
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            foreach (Transform child in g.transform.children.ToList()) Wake(child.gameObject);
        }

        static GameObject Root(GameObject g) => g.transform.parent == null ? g : Root(g.transform.parent.gameObject);

        // Prefabs are kept outside the scene: never found, updated or unloaded, only cloned.
        internal static GameObject Prefab(GameObject g)
        {
            roots.Remove(g);
            return g;
        }

        internal static GameObject Clone(GameObject original, bool wake = true) => Clone(original, original.name + "(Clone)", wake);

        static GameObject Clone(GameObject original, string name, bool wake)
        {
            var copy = new GameObject(name) { tag = original.tag };
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            copy.activeSelf = original.activeSelf;
            foreach (Component c in original.components.Where(c => c is not Transform))
            {
                var component = (Component)c.Copy();
                if (component is MonoBehaviour b) b.awoken = b.started = false;
                component.gameObject = copy;
                copy.components.Add(component);
            }
            foreach (Transform child in original.transform.children)
                Clone(child.gameObject, child.gameObject.name, false).transform.SetParent(copy.transform);
            if (wake) Wake(copy);
            return copy;
        }

        internal static void Destroy(Object target, float t) => doomed.Add((target, Time.time + t));

        static void Kill(Object target)
        {
            if (target == null || target.destroyed) return;
            if (target is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList()) Kill(child.gameObject);
                foreach (Component c in g.components.ToList()) Kill(c);
                g.destroyed = true;
                if (g.transform.parent == null) roots.Remove(g); else g.transform.parent.children.Remove(g.transform);
                return;
            }
            var component = (Component)target;
            component.destroyed = true;
            component.gameObject.components.Remove(component);
            if (component is MonoBehaviour b && b.awoken) Send(b, "OnDestroy");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            if (Advance(routine)) routines.Add(routine);
            return new Coroutine();
        }

        // Runs a coroutine to its next yield; false once it has ended.
        static bool Advance(Routine routine)
        {
            try
            {
                if (!routine.steps.MoveNext()) return false;
            }
            catch (Exception e)
            {
                LogException(e);
                return false;
            }
            routine.until = routine.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            routine.operation = routine.steps.Current as AsyncOperation;
            return true;
        }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            var operation = new AsyncOperation();
            pendingScene = name;
            pendingOperations.Add(operation);
            return operation;
        }

        // Unloads every object of the scene and builds the named one with the host's builder.
        internal static void LoadScene(string name)
        {
            foreach (GameObject g in roots.ToList()) Kill(g);
            routines.Clear();
            doomed.Clear();
            touching.Clear();
            activeScene = name;
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            foreach (GameObject g in roots.ToList()) Wake(g);
        }

        // One frame: Start, FixedUpdate and physics, Update, coroutines, destroys, then a scene load or quit.
        internal static void Frame()
        {
            if (ended) return;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in ActiveComponents<MonoBehaviour>())
                if (!b.started && Live(b)) { b.started = true; Send(b, "Start"); }
            if (Time.timeScale > 0)
            {
                foreach (MonoBehaviour b in ActiveComponents<MonoBehaviour>())
                    if (b.started && Live(b)) Send(b, "FixedUpdate");
                Step(Time.deltaTime);
            }
            foreach (MonoBehaviour b in ActiveComponents<MonoBehaviour>())
                if (b.started && Live(b)) Send(b, "Update");
            foreach (Routine routine in routines.ToList())
            {
                if (!Live(routine.owner)) routines.Remove(routine);
                else if (Time.time >= routine.until && (routine.operation == null || routine.operation.isDone) && !Advance(routine))
                    routines.Remove(routine);
            }
            foreach (var entry in doomed.Where(d => d.at <= Time.time).ToList())
            {
                doomed.Remove(entry);
                Kill(entry.target);
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
                pendingOperations.ForEach(o => o.isDone = true);
                pendingOperations.Clear();
            }
            if (quitting)
            {
                foreach (GameObject g in roots.ToList()) Kill(g);
                ended = true;
            }
        }

        // Moves the bodies, then sends OnTriggerEnter2D to both objects of each pair that starts to overlap.
        static void Step(float dt)
        {
            foreach (Rigidbody2D body in ActiveComponents<Rigidbody2D>()) body.Step(dt);
            List<Collider2D> colliders = ActiveComponents<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            // Every newly overlapping pair gets OnTriggerEnter2D, even when neither object has a
            // Rigidbody2D, which Unity requires for contact messages; no exit or collision
            // messages are sent.
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (((Vector2)a.transform.position - (Vector2)b.transform.position).magnitude >= a.Reach + b.Reach) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, "OnTriggerEnter2D", b);
                    foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, "OnTriggerEnter2D", a);
                }
            touching = now;
        }
    }
}
