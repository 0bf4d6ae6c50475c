// Stand-in for the Unity engine's host loop and services: frames, messages, scene loading, time,
// input, screen, logging, resources, PlayerPrefs and WWW. Engine is the stand-in's own door for the
// player (scene builders, frames, input); the rest carry the engine's names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs frames: Awake and OnEnable, Start, Update, coroutines, OnGUI, then scene loads. Messages
    /// are found by name on the class and its base classes, private ones too.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// The player's builder of each scene, by name.
        /// </summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<string> labels = new List<string>();
        public static string sceneName;
        public static bool quit;
        internal static string nextScene;

        public static Touch? touch;
        public static bool escape;

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
                if (!behaviour.awoken && behaviour.gameObject.activeInHierarchy)
                    Enable(behaviour);
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
                if (!behaviour.started && Active(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
                if (behaviour.started && Active(behaviour))
                    Send(behaviour, "Update");
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                // A coroutine ends here once its owner is disabled, inactive or destroyed; Unity
                // stops coroutines when the object is deactivated or destroyed, but not when only
                // the behaviour is disabled.
                if (!coroutine.done && !Active(coroutine.owner))
                    coroutine.done = true;
                if (!coroutine.done && coroutine.Ready())
                    coroutine.Step();
            }
            coroutines.RemoveAll(c => c.done);
            labels.Clear();
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
                if (Active(behaviour))
                    Send(behaviour, "OnGUI");
            foreach (AsyncOperation load in loads.ToArray())
                load.Advance();
            if (nextScene != null)
                Load(nextScene);
        }

        /// <summary>
        /// Swaps the scene: every object not kept goes, and the scene's builder makes the new one.
        /// </summary>
        public static void Load(string name)
        {
            nextScene = null;
            loads.Clear();
            foreach (GameObject gameObject in objects.Where(o => !o.kept).ToArray())
                Remove(gameObject);
            sceneName = name;
            Console.WriteLine("scene " + name);
            scenes[name]();
        }

        internal static void Remove(GameObject gameObject)
        {
            gameObject.destroyed = true;
            objects.Remove(gameObject);
            behaviours.RemoveAll(b => b.gameObject == gameObject);
        }

        internal static void Enable(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            if (behaviour.enabled)
                Send(behaviour, "OnEnable");
        }

        static bool Active(MonoBehaviour behaviour)
        {
            return behaviour.enabled && behaviour.gameObject.activeInHierarchy && !behaviour.gameObject.destroyed;
        }

        static void Send(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = Method(behaviour.GetType(), message);
            if (method == null)
                return;
            try
            {
                if (method.Invoke(behaviour, null) is System.Collections.IEnumerator routine)
                    behaviour.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                methods[(type, name)] = method;
            }
            return method;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float time;

        /// <summary>
        /// A fixed step of 1/60 s, scaled.
        /// </summary>
        public static float deltaTime { get { return timeScale / 60f; } }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        Escape
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static int touchCount { get { return Engine.touch.HasValue ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            // The index is ignored: every call gives the one touch in Engine.touch, and with none
            // held Value throws InvalidOperationException, where Unity returns the touch at that
            // index.
            return Engine.touch.Value;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            // The key is ignored: any KeyCode reads Engine.escape, where Unity answers only for
            // the key asked for.
            return Engine.escape;
        }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static bool fullScreen;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.quit = true;
        }
    }

    public static class GUI
    {
        public static int depth;

        public static void Label(Rect position, string text)
        {
            // Only the text is recorded, for the player to print; the rectangle is ignored, where
            // Unity draws the label there.
            Engine.labels.Add(text);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Reads Resources/name.xml beside the program.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            // Only a TextAsset comes back, so any other T gives null through the as cast, and a
            // missing file throws, where Unity's Resources.Load returns null.
            return new TextAsset { name = path, text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml")) } as T;
        }
    }

    /// <summary>
    /// Kept in the file that the PLAYERPREFS setting names (playerprefs.txt in the working folder
    /// by default), a line a key.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly string file = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
        static readonly Dictionary<string, string> values = File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key) { return HasKey(key) ? int.Parse(values[key]) : 0; }
        public static float GetFloat(string key) { return HasKey(key) ? float.Parse(values[key], System.Globalization.CultureInfo.InvariantCulture) : 0; }
        public static string GetString(string key) { return HasKey(key) ? values[key] : ""; }
        public static void SetInt(string key, int value) { values[key] = value.ToString(); }
        public static void SetFloat(string key, float value) { values[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { values[key] = value; }

        public static void Save()
        {
            File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    /// <summary>
    /// A real HTTP GET, finished when it is made (HTTP_PROXY points it at a replacement server).
    /// </summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string text = "";
        public string error;

        public WWW(string url)
        {
            Debug.Log("WWW " + url);
            try
            {
                HttpResponseMessage response = client.GetAsync(url).Result;
                text = response.Content.ReadAsStringAsync().Result;
                if (!response.IsSuccessStatusCode)
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s);
        }
    }

    /// <summary>
    /// progress climbs to 0.9 over three frames and waits there while allowSceneActivation is
    /// false; once it is allowed there, the scene swaps in that frame and isDone turns true.
    /// </summary>
    public class AsyncOperation
    {
        internal string scene;
        public float progress;
        public bool isDone;
        public bool allowSceneActivation = true;

        internal void Advance()
        {
            if (progress < 0.9f)
                progress = Math.Min(0.9f, progress + 0.3f);
            if (progress >= 0.9f && allowSceneActivation)
            {
                progress = 1;
                isDone = true;
                Engine.nextScene = scene;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Scenes swap at the end of the frame, through the builders that the player registers.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.nextScene = sceneName;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation { scene = sceneName };
            Engine.loads.Add(operation);
            return operation;
        }
    }
}
