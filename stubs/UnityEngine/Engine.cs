// Stand-in for the Unity engine's player loop, scenes, Time, Input, Application, Debug,
// Resources and Camera: a plain replacement that runs the game's scripts frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float Step = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        static List<Action> later = new List<Action>();
        static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static object pendingLevel;
        internal static double time, levelStart;
        public static bool QuitRequested;
        public static Action<string> Output = Console.WriteLine;

        internal class Invocation { public MonoBehaviour owner; public string method; public float due, rate; }

        internal static void Register(GameObject go) { if (!objects.Contains(go)) objects.Add(go); }
        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed); } }

        /// <summary>Runs an action on a later frame, as a network callback would arrive.</summary>
        public static void Later(Action action) { later.Add(action); }

        public static void RegisterPrefab(GameObject prefab)
        {
            foreach (var go in Tree(prefab)) objects.Remove(go);
            prefabs[prefab.name] = prefab;
        }
        internal static GameObject Prefab(string name) { prefabs.TryGetValue(name, out var p); return p; }
        static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (var child in root.transform.children) foreach (var go in Tree(child.gameObject)) yield return go;
        }

        public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
        public static string LoadedScene;
        internal static void RequestLevel(object level) { pendingLevel = level; }

        /// <summary>Clears the scene and builds the named (or numbered) one, as Application.LoadLevel does.</summary>
        public static void LoadLevelNow(object level)
        {
            pendingLevel = null;
            var scene = level is int index ? scenes[index] : scenes.First(s => s.Key == (string)level);
            // Every object is destroyed, with no DontDestroyOnLoad exception, and no OnDestroy
            // message is sent, both unlike Unity.
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            levelStart = time;
            LoadedScene = scene.Key;
            scene.Value();
        }

        /// <summary>One frame: Start, Update, physics, Invoke, coroutines, then destroyed objects go.</summary>
        public static void Frame()
        {
            time += Step;
            Input.BeginFrame();
            var due = later;
            later = new List<Action>();
            foreach (var action in due) Guard(action);
            var behaviours = objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>().ToList()).ToList();
            foreach (var b in behaviours)
                if (!b.started && Live(b)) { b.started = true; Guard(() => Call(b, "Start")); }
            // Update is the only per-frame message this loop sends; Unity also sends FixedUpdate
            // and LateUpdate.
            foreach (var b in behaviours)
                if (b.started && Live(b)) Guard(() => Call(b, "Update"));
            // Physics steps once, after Update; Unity runs its fixed physics steps, none or
            // several per frame, before Update.
            Physics.Simulate(Step);
            foreach (var invocation in invokes.Where(i => i.due <= time + 1e-4).ToList())
            {
                if (invocation.rate > 0) invocation.due += invocation.rate; else invokes.Remove(invocation);
                if (!invocation.owner.destroyed) Guard(() => Call(invocation.owner, invocation.method));
            }
            foreach (var coroutine in coroutines.ToList())
                if (coroutine.resumeAt <= time + 1e-4 && (coroutine.waitFor == null || coroutine.waitFor.isDone)) Advance(coroutine);
            Input.EndFrame();
            Flush();
        }

        static bool Live(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        internal static void Advance(Coroutine coroutine)
        {
            if (coroutine.owner.destroyed) { coroutines.Remove(coroutine); return; }
            bool more = false;
            Guard(() => more = coroutine.routine.MoveNext());
            if (!more) { coroutines.Remove(coroutine); return; }
            var current = coroutine.routine.Current;
            coroutine.waitFor = current as WWW;
            // Any yielded value other than WaitForSeconds or WWW, such as another coroutine, waits
            // one frame here, while Unity waits for a yielded coroutine to finish.
            coroutine.resumeAt = (float)time + (current is WaitForSeconds wait ? wait.seconds : Step / 2);
        }

        /// <summary>Removes destroyed objects and loads a requested level: the end of a frame.</summary>
        public static void Flush()
        {
            foreach (var obj in pendingDestroy.ToList())
            {
                if (obj is GameObject go)
                {
                    go.transform.parent?.children.Remove(go.transform);
                    foreach (var part in Tree(go).ToList())
                    {
                        part.destroyed = true;
                        foreach (var c in part.components) c.destroyed = true;
                        objects.Remove(part);
                    }
                }
                else obj.destroyed = true;
                if (obj is Component component) component.gameObject.components.Remove(component);
            }
            pendingDestroy.Clear();
            coroutines.RemoveAll(c => c.owner.destroyed);
            invokes.RemoveAll(i => i.owner.destroyed);
            if (pendingLevel != null) LoadLevelNow(pendingLevel);
        }

        /// <summary>An exception in one behaviour is printed and the frame goes on, as in the engine.</summary>
        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Output(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
            }
        }

        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        public static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = found;
        }

        /// <summary>Calls a method by name with as many of the arguments as it takes.</summary>
        public static object Call(object target, string name, params object[] args)
        {
            var method = FindMethod(target.GetType(), name);
            if (method == null) return null;
            var parameters = method.GetParameters();
            var given = new object[parameters.Length];
            for (int i = 0; i < given.Length; i++) given[i] = i < args.Length ? args[i] : parameters[i].DefaultValue is DBNull ? null : parameters[i].DefaultValue;
            return method.Invoke(target, given);
        }

        /// <summary>Sends a message to every behaviour of every active object.</summary>
        public static void Broadcast(string name, params object[] args)
        {
            foreach (var go in objects.Where(o => o.activeInHierarchy).ToList())
                if (!go.destroyed) Guard(() => go.SendMessage(name, args));
        }
    }

    public static class Time
    {
        public static float time { get { return (float)Engine.time; } }
        /// <summary>
        /// Always the fixed Step of 0.02 seconds, unlike Unity, where it is the time the last frame
        /// took.
        /// </summary>
        public static float deltaTime { get { return Engine.Step; } }
        public static float timeSinceLevelLoad { get { return (float)(Engine.time - Engine.levelStart); } }
    }

    public enum KeyCode { Escape, Menu }

    public static class Input
    {
        static HashSet<KeyCode> queued = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        /// <summary>The host queues a key press; GetKeyDown is true for the next frame.</summary>
        public static void Press(KeyCode key) { queued.Add(key); }
        internal static void BeginFrame() { down = queued; queued = new HashSet<KeyCode>(); }
        internal static void EndFrame() { down.Clear(); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
    }

    public static class Application
    {
        public static void LoadLevel(int index) { Engine.RequestLevel(index); }
        public static void LoadLevel(string name) { Engine.RequestLevel(name); }
        /// <summary>
        /// Prints the address instead of opening it, as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Engine.Output("OpenURL: " + url); }
        /// <summary>
        /// Prints and sets a flag; Unity's built player exits.
        /// </summary>
        public static void Quit() { Engine.Output("Application.Quit"); Engine.QuitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Output("" + message); }
        public static void LogWarning(object message) { Engine.Output("Warning: " + message); }
        /// <summary>
        /// Draws nothing; Unity draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 direction, Color color) { }
    }

    public static class Resources
    {
        /// <summary>A prefab the host registered, else a text file from the Resources folder.</summary>
        public static Object Load(string path)
        {
            var prefab = Engine.Prefab(path);
            if (prefab != null) return prefab;
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            // A file of any kind found here comes back as a TextAsset, where Unity loads the asset
            // as its own type.
            var file = Directory.Exists(folder) ? Directory.GetFiles(folder, path + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
        }
    }

    public class TextAsset : Object { public string text; }
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        /// <summary>Plays nothing: there is no audio device.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }
    public class Renderer : Component { public bool enabled = true; }
    public class ParticleSystem : Component { public Color startColor = Color.white; }

    public class Camera : Behaviour
    {
        public float orthographicSize = 25;
        public static Camera main
        {
            get { var go = GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault(); return go == null ? null : go.GetComponent<Camera>(); }
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Environment.MachineName.GetHashCode().ToString("x8"); } }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            // Only prints the event; Unity sends it to its Analytics service.
            Engine.Output("Analytics: " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
        }
    }
}
