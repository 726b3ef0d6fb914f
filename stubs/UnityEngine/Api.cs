// Stand-in for the rest of the Unity engine API the game's scripts call: Input, Camera, Screen,
// PlayerPrefs, WWW, Debug, Application, audio, animation, renderers, fonts, and the device calls
// (Handheld, AndroidJavaClass), which only report what they were asked to do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId;
    }

    /// <summary>Mouse button 0 is the one touch; the host sets and lifts it.</summary>
    public static class Input
    {
        static bool s_down, s_up, s_held;
        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) => button == 0 && s_down;
        public static bool GetMouseButtonUp(int button) => button == 0 && s_up;

        public static int touchCount => s_held || s_up ? 1 : 0;

        public static Touch GetTouch(int index)
        {
            if (index >= touchCount) throw new ArgumentException("Index out of bounds.");
            return new Touch { fingerId = 0 };
        }

        /// <summary>The host's part: the touch starts, or moves, at a screen point.</summary>
        public static void SetTouch(float x, float y)
        {
            if (!s_held) s_down = true;
            s_held = true;
            mousePosition = new Vector3(x, y, 0);
        }

        /// <summary>The host's part: the touch ends.</summary>
        public static void LiftTouch()
        {
            if (s_held) s_up = true;
            s_held = false;
        }

        internal static void EndFrame() { s_down = s_up = false; }
        internal static void Reset() { s_down = s_up = s_held = false; mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at a 1080 by 1920 portrait size, where Unity reports the device's
        /// own size; Camera maps points against these values.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>
        /// This stub returns the first camera found, whatever its tag, where Unity returns the
        /// first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();

        float HalfHeight(float z) => z * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var h = HalfHeight(p.z);
            var local = new Vector3((p.x / Screen.width * 2 - 1) * h * Screen.width / Screen.height, (p.y / Screen.height * 2 - 1) * h, p.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            var h = HalfHeight(local.z);
            return new Vector3((local.x / (h * Screen.width / Screen.height) + 1) / 2 * Screen.width,
                               (local.y / h + 1) / 2 * Screen.height, local.z);
        }
    }

    /// <summary>Kept in a file beside the program, so progress survives a restart.</summary>
    public static class PlayerPrefs
    {
        static readonly string s_path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, string> s_values;
        static bool s_dirty;

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_values != null) return s_values;
                s_values = new Dictionary<string, string>();
                if (File.Exists(s_path))
                    foreach (var line in File.ReadAllLines(s_path))
                    {
                        var tab = line.IndexOf('\t');
                        if (tab > 0) s_values[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                return s_values;
            }
        }

        public static int GetInt(string key) => Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : 0;
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); s_dirty = true; }
        public static string GetString(string key) => Values.TryGetValue(key, out var v) ? v : "";
        public static void SetString(string key, string value) { Values[key] = value; s_dirty = true; }
        public static void DeleteAll() { Values.Clear(); s_dirty = true; Save(); }

        public static void Save()
        {
            if (!s_dirty) return;
            s_dirty = false;
            File.WriteAllLines(s_path, Values.Select(p => p.Key + "\t" + p.Value));
        }

        internal static void Flush() => Save();
    }

    /// <summary>Fetches its URL at once over HTTP; text is "" when that fails.</summary>
    public class WWW
    {
        /// <summary>
        /// Unlike Unity's WWW, which downloads in the background, this stub blocks the constructor
        /// for up to 3 seconds.
        /// </summary>
        static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };
        public string text { get; } = "";

        public WWW(string url)
        {
            try { text = s_client.GetStringAsync(url).GetAwaiter().GetResult(); }
            catch (Exception e) when (e is HttpRequestException || e is System.Threading.Tasks.TaskCanceledException || e is InvalidOperationException)
            {
                Debug.Log("WWW failed: " + url);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.Error.WriteLine(message);
        public static void LogError(object message) => System.Console.Error.WriteLine("ERROR " + message);
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Texture2D : Object
    {
        public int width = 100, height = 100;
    }

    /// <summary>A blank placeholder: the game ships no art.</summary>
    public class Sprite : Object
    {
        public Texture2D texture { get; } = new Texture2D();
    }

    /// <summary>A silent placeholder: the game ships no sound.</summary>
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>What has played, in order: the host's record, as nothing is heard.</summary>
        public static readonly List<string> Played = new List<string>();
        public AudioClip clip;
        public float volume = 1;
        public void Play() { if (clip != null) Played.Add(clip.name); }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => m_bools[name] = value;
    }

    public class MeshRenderer : Behaviour { }

    public class Font : Object
    {
        /// <summary>
        /// The size argument is ignored in this stub, unlike Unity, which creates the font at that
        /// size.
        /// </summary>
        public static Font CreateDynamicFontFromOSFont(string fontname, int size) => new Font { name = fontname };
        public void RequestCharactersInTexture(string characters) { }
    }

    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("Handheld.Vibrate");
    }

    public class AndroidJavaObject : IDisposable
    {
        protected readonly string m_name;
        public AndroidJavaObject(string name) { m_name = name; }
        public void Dispose() { }
        public void Call(string methodName, params object[] args) =>
            Debug.Log($"Android {m_name}.{methodName}({string.Join(", ", args.Select(a => a is Array x ? "[" + string.Join(",", x.Cast<object>()) + "]" : a))})");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        public T CallStatic<T>(string methodName, params object[] args)
        {
            Debug.Log($"Android {m_name}.{methodName}({string.Join(", ", args)})");
            return (T)Activator.CreateInstance(typeof(T), m_name + "." + methodName);
        }
    }
}
