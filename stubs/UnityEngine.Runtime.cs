// Stand-in for the Unity engine (not Unity's code): time, input, application, saved preferences,
// random numbers, resources, colours, animation and sound, with the members the scripts call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The current frame's simulated seconds.</summary>
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keys.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && Engine.pointerDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && Engine.pointerUp;
        }
    }

    public static class Application
    {
        /// <summary>Scene n is built at the end of this frame.</summary>
        public static void LoadLevel(int index)
        {
            Engine.levelToLoad = index;
        }

        public static void Quit()
        {
            foreach (Behaviour b in Engine.objects.SelectMany(g => g.components).OfType<Behaviour>().ToList())
                Engine.Call(b, "OnApplicationQuit");
            Engine.quit = true;
        }
    }

    /// <summary>Ints, floats and strings kept in a file (one "type key value" line each), so they
    /// survive a restart; the file is PLAYERPREFS_FILE, else PlayerPrefs.txt in the working folder.</summary>
    public static class PlayerPrefs
    {
        static string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt";
        static Dictionary<string, object> prefs;

        /// <summary>Setting it reads the prefs anew from that file.</summary>
        public static string path { get { return file; } set { file = value; prefs = null; } }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = new Dictionary<string, object>();
                    if (File.Exists(file))
                        foreach (string[] p in File.ReadAllLines(file).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                            prefs[p[1]] = p[0] == "i" ? int.Parse(p[2]) : p[0] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
                }
                return prefs;
            }
        }

        /// <summary>
        /// Each set rewrites the whole file at once here, whereas Unity keeps changes in memory and
        /// writes them on quit or PlayerPrefs.Save.
        /// </summary>
        static void Set(string key, object value)
        {
            Prefs[key] = value;
            File.WriteAllLines(file, prefs.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + p.Key + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }

        static T Get<T>(string key, T defaultValue)
        {
            return Prefs.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static void DeleteAll()
        {
            Prefs.Clear();
            File.Delete(file);
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static int seed { set { generator = new System.Random(value); } }

        /// <summary>min to max, leaving max out.</summary>
        public static int Range(int min, int max)
        {
            return min < max ? generator.Next(min, max) : min;
        }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }
    }

    public static class Debug
    {
        public static void LogWarning(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>Reads Resources/&lt;path&gt;.txt beside the program; null when it is missing.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            // Only .txt files load here, and only as a TextAsset, so any other T gives null; Unity
            // loads every kind of asset from Resources folders.
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } as T : null;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1f, 1f, 1f); } }
        public static Color red { get { return new Color(1f, 0f, 0f); } }
        public static Color green { get { return new Color(0f, 1f, 0f); } }
        public static Color yellow { get { return new Color(1f, 0.92f, 0.016f); } }

        /// <summary>
        /// The four listed colours print by name here, whereas Unity prints RGBA values for every
        /// colour.
        /// </summary>
        public override string ToString()
        {
            string named = Equals(white) ? "white" : Equals(red) ? "red" : Equals(green) ? "green" : Equals(yellow) ? "yellow" : null;
            return named ?? string.Format(CultureInfo.InvariantCulture, "RGBA({0}, {1}, {2}, {3})", r, g, b, a);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state)
        {
            this.state = state;
        }

        public bool IsName(string name)
        {
            return name == state;
        }
    }

    /// <summary>Starts in "Idle"; a trigger or CrossFade makes that state current, and any other
    /// state returns to "Idle" when its clip (1 s) ends, while the Animator is enabled.</summary>
    public class Animator : Behaviour
    {
        string state = "Idle";
        float stateTime;

        public void SetTrigger(string name)
        {
            CrossFade(name, 0f);
        }

        /// <summary>
        /// transitionDuration is ignored here and the state changes at once, unlike Unity, which
        /// blends over that time.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration)
        {
            state = stateName;
            stateTime = 0f;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state);
        }

        /// <summary>
        /// Each state other than Idle lasts one simulated second here; in Unity, clip lengths and
        /// transitions come from the Animator Controller.
        /// </summary>
        void Update()
        {
            if (state != "Idle" && (stateTime += Time.deltaTime) >= 1f - 1e-4f) state = "Idle";
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("[sound] " + clip);
        }
    }
}
