// Stand-in for the rest of the Unity engine that the game calls: time, input, logging, the
// application and screen, PlayerPrefs (a plain text file), Resources, assets, animation, audio,
// particles, cameras, attributes and Social.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        internal static void Advance(float dt) { deltaTime = dt; time += dt; }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>The player presses a key for the next frame.</summary>
        public static void Press(KeyCode key) { down.Add(key); }
        internal static void EndFrame() { down.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("warning: " + message); }
        public static void LogException(Exception e) { Console.WriteLine("exception: " + e); }
    }

    public enum RuntimePlatform { Android }
    public enum SystemLanguage { English }

    public static class Application
    {
        /// <summary>
        /// Both values are fixed here, whereas Unity reports the platform and identifier of the
        /// running build.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string identifier { get { return "com.example.blockpuzzle"; } }
        public static string persistentDataPath = Path.GetFullPath("save");
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static int targetFrameRate = -1;
        public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
        public static void Quit() { PlayerPrefs.Save(); Console.WriteLine("quit"); Runtime.QuitRequested = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed size, and currentResolution always reports 60 Hz, whereas Unity reads the real
        /// display.
        /// </summary>
        public static int width = 720, height = 1280;
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
    }

    /// <summary>Keeps values in memory and writes them as "key=value" lines to prefs.txt.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static readonly HashSet<string> ints = new HashSet<string>();
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }
        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
                    }
                return values;
            }
        }
        /// <summary>Forgets the values in memory, so that the next read loads the file anew.</summary>
        public static void Reload() { values = null; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            // A value saved with SetString parses here if its text is an integer, whereas Unity's
            // GetInt gives the default for a key stored as a string.
            return Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            // Newlines in stored strings become spaces when written, so such a value reads back
            // changed after Reload, whereas Unity keeps them.
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value.Replace("\n", " ")));
        }
        public static IEnumerable<KeyValuePair<string, string>> All { get { return Values; } }
    }

    public class TextAsset : Object
    {
        public string text;
        public TextAsset(string text) { this.text = text; }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object[]> atlases = new Dictionary<string, Object[]>();
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static void Register(string path, Object asset) { registered[path] = asset; }
        public static void RegisterAll(string path, Object[] assets) { atlases[path] = assets; }
        public static Object Load(string path)
        {
            if (registered.TryGetValue(path, out Object o)) return o;
            string dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
            // The first file, in name order, whose name is the path's last part followed by a dot
            // and an extension is read as text, and the result is always a TextAsset whatever the
            // file type, whereas Unity loads the asset as its own type.
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault() : null;
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
        /// <summary>
        /// Only arrays given to RegisterAll are found, and anything else gives an empty array
        /// rather than the assets stored at that path.
        /// </summary>
        public static Object[] LoadAll(string path) { return atlases.TryGetValue(path, out Object[] a) ? a : new Object[0]; }
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>Reads the size from a PNG header.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Sprite(string name) { this.name = name; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite("texture " + texture.width + "x" + texture.height) { texture = texture, rect = rect }; }
    }

    public class Shader : Object
    {
        public bool isSupported;
        public Shader(string name, bool supported) { this.name = name; isSupported = supported; }
    }
    public class Material : Object
    {
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; name = shader.name; }
    }

    [Flags] public enum HideFlags { HideAndDontSave = 61 }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }

    public class AudioSource : Behaviour
    {
        public bool mute, loop, playOnAwake = true;
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, even for a clip that does not loop, whereas in Unity it
        /// turns false when such a clip ends.
        /// </summary>
        public void Play() { isPlaying = true; if (!mute && clip != null) Console.WriteLine("sound: " + clip.name); }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { if (!mute && c != null) Console.WriteLine("sound: " + c.name); }
    }

    public class ParticleSystem : Component
    {
        public void Play() { Console.WriteLine("particles: " + gameObject.name); }
    }

    /// <summary>Named clips of a length; each clip's events call a method on the GameObject when reached.</summary>
    public class Animation : Behaviour
    {
        public class Clip { public string name; public float length; public List<(float time, string method)> events = new List<(float, string)>(); }
        public List<Clip> clips = new List<Clip>();
        readonly Queue<Clip> queue = new Queue<Clip>();
        Clip playing;
        float startedAt;
        int nextEvent;

        public Clip AddClip(string name, float length, params (float, string)[] events)
        {
            var c = new Clip { name = name, length = length };
            c.events.AddRange(events);
            clips.Add(c);
            return c;
        }
        /// <summary>The clip of that name, or null with Unity's warning.</summary>
        Clip Named(string name)
        {
            Clip c = clips.FirstOrDefault(x => x.name == name);
            if (c == null) Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
            return c;
        }
        public bool Play(string name)
        {
            Clip c = Named(name);
            if (c == null) return false;
            queue.Clear();
            Start(c);
            return true;
        }
        public void PlayQueued(string name)
        {
            Clip c = Named(name);
            if (c == null) return;
            if (playing == null) Start(c); else queue.Enqueue(c);
        }
        void Start(Clip c)
        {
            playing = c; startedAt = Time.time; nextEvent = 0;
            Console.WriteLine("animation: " + c.name);
            if (!Animations.Contains(this)) Animations.Add(this);
        }
        internal static readonly List<Animation> Animations = new List<Animation>();
        internal static void StepAll()
        {
            foreach (Animation a in Animations.ToList())
            {
                if (!a || a.playing == null || !a.gameObject.activeInHierarchy) { Animations.Remove(a); continue; }
                float t = Time.time - a.startedAt;
                while (a.playing != null && a.nextEvent < a.playing.events.Count && a.playing.events[a.nextEvent].time <= t + 0.0001f)
                    a.gameObject.SendMessage(a.playing.events[a.nextEvent++].method);
                if (a.playing != null && t + 0.0001f >= a.playing.length)
                {
                    a.playing = null;
                    if (a.queue.Count > 0) a.Start(a.queue.Dequeue()); else Animations.Remove(a);
                }
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string name) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    /// <summary>
    /// The type argument is dropped, so AddComponent never adds the required components as Unity
    /// does.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        float value;
        public bool allowSceneActivation = true;
        public bool isDone { get; private set; }
        public float progress { get { return value; } }
        static readonly List<AsyncOperation> running = new List<AsyncOperation>();
        internal AsyncOperation(string scene) { this.scene = scene; running.Add(this); }
        /// <summary>Progress rises by 0.3 a frame and stops at 0.9 while activation is held.</summary>
        internal static void StepAll()
        {
            foreach (AsyncOperation op in running.ToList())
            {
                op.value = Math.Min(0.9f, op.value + 0.3f);
                if (op.value >= 0.9f && op.allowSceneActivation)
                {
                    op.value = 1; op.isDone = true; running.Remove(op);
                    SceneManagement.SceneManager.LoadScene(op.scene);
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        public static void LoadScene(string name) { Runtime.pendingScene = name; }
        public static AsyncOperation LoadSceneAsync(string name) { return new AsyncOperation(name); }
        public static Scene GetActiveScene() { return new Scene { name = Runtime.activeScene }; }
    }
}
