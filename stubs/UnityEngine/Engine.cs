// Stand-in for the Unity engine: time, the application, saved preferences, and the host's frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public sealed class ExecuteInEditMode : Attribute { }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public static class Application
    {
        /// <summary>
        /// Always true here; Unity gives false when code runs in the editor outside play mode.
        /// </summary>
        public static bool isPlaying => true;
        public static void LoadLevel(string name) => Host.levelToLoad = name;
        /// <summary>
        /// Returns nothing, unlike Unity, whose LoadLevelAsync returns an AsyncOperation; as with
        /// LoadLevel here, the level is built only after the current frame.
        /// </summary>
        public static void LoadLevelAsync(string name) => Host.levelToLoad = name;
        // No browser here: the address is printed.
        public static void OpenURL(string url) => Console.WriteLine("open " + url);

        public static void Quit()
        {
            // Each behaviour gets OnApplicationQuit at once, then prefs are written and the host's
            // loop stops after the current command; Unity ignores Quit in the editor.
            foreach (var behaviour in Host.Behaviours().ToList()) Host.Call(behaviour, "OnApplicationQuit");
            PlayerPrefs.Save();
            Host.quit = true;
        }
    }

    public static class WWW
    {
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }

    // Kept in memory; read at first use from a plain file in the working folder, one key a line
    // ("Int32 total_coin 500"), and written back on Quit.
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, object> prefs;

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = new Dictionary<string, object>();
                    if (File.Exists(FileName))
                        foreach (var parts in File.ReadAllLines(FileName).Select(line => line.Split(' ', 3)))
                            prefs[parts[1]] = Convert.ChangeType(parts[2], Type.GetType("System." + parts[0]), CultureInfo.InvariantCulture);
                }
                return prefs;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void SetFloat(string key, float value) => Prefs[key] = value;
        public static void SetString(string key, string value) => Prefs[key] = value;
        public static void DeleteAll() => prefs = new Dictionary<string, object>();

        // The host's: every saved key, to show.
        public static IEnumerable<KeyValuePair<string, object>> all => Prefs;

        /// <summary>
        /// Internal here, so only Quit writes the file; Unity's PlayerPrefs.Save is public.
        /// </summary>
        internal static void Save() =>
            File.WriteAllLines(FileName, Prefs.Select(p => string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", p.Value.GetType().Name, p.Key, p.Value)));
    }

    public sealed class Coroutine
    {
        internal IEnumerator body;
        internal float resumeAt;
        internal int frame;
    }

    // The host's side: what the program that plays the engine's part calls to run frames and to
    // load levels.
    public static class Host
    {
        public static string levelToLoad;
        public static bool quit;
        static int frameCount;
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Frame(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            // Awake waits for the next host frame here, while Unity calls it as soon as the object
            // is created active or is activated.
            foreach (var b in Behaviours().Where(b => !b.awoken && b.gameObject.activeInHierarchy).ToList())
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (var b in Behaviours().Where(b => !b.started).ToList())
                if (Running(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (var b in Behaviours().ToList()) if (Running(b)) Call(b, "Update");
            GUI.drawn.Clear();
            foreach (var type in new[] { EventType.Layout, EventType.Repaint })
            {
                Event.current.type = type;
                foreach (var b in Behaviours().ToList()) if (Running(b)) Call(b, "OnGUI");
            }
            // Coroutines resume after OnGUI here; Unity resumes yield null and WaitForSeconds
            // right after Update.
            foreach (var r in routines.ToList())
                if (r.frame < frameCount && Time.time >= r.resumeAt && !Step(r, frameCount)) routines.Remove(r);
            Input.EndFrame();
        }

        // Destroys every object of the scene.
        public static void Clear()
        {
            foreach (var g in GameObject.all)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            GameObject.all.Clear();
            routines.Clear();
            levelToLoad = null;
        }

        internal static IEnumerable<MonoBehaviour> Behaviours() => GameObject.all.SelectMany(g => g.components).OfType<MonoBehaviour>();

        static bool Running(MonoBehaviour b) => b.enabled && b.gameObject.activeInHierarchy;

        internal static Coroutine StartCoroutine(IEnumerator body)
        {
            var routine = new Coroutine { body = body };
            if (Step(routine, frameCount)) routines.Add(routine);
            return routine;
        }

        internal static void StopCoroutine(Coroutine routine) => routines.Remove(routine);

        // Runs to the next yield; null or a number waits a frame, WaitForSeconds that much game time.
        static bool Step(Coroutine r, int frame)
        {
            r.frame = frame;
            if (!r.body.MoveNext()) return false;
            r.resumeAt = r.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            return true;
        }

        internal static void Call(MonoBehaviour b, string name)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (method != null) Invoke(method, b, new object[0]);
        }

        internal static void Invoke(MethodInfo method, object target, object[] args) =>
            method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
    }
}
