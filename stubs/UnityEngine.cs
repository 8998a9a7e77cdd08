// Stand-in for the Unity engine, the host program the game's scripts run in, which can't run here: the types
// and members the scripts use, and the frame loop (Engine.RunFrame) that the engine would run. Nothing is
// drawn; Debug writes to standard output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Removes a GameObject with its components, or one component, calling OnDestroy on each.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Destruction happens at once here, whereas Unity defers Destroy until the end of the
            // current frame.
            GameObject go = obj as GameObject;
            if (go != null)
            {
                Engine.s_objects.Remove(go);
                foreach (Component comp in go.m_components.ToList())
                    Destroy(comp);
                return;
            }
            Component component = (Component)obj;
            if (component.gameObject.m_components.Remove(component))
                Engine.Call(component, "OnDestroy");
        }
    }

    public class Component : Object
    {
        internal bool m_started;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        /// <summary>
        /// Calls that method on every component of this GameObject; with no receiver it logs an error.
        /// </summary>
        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (Component comp in gameObject.m_components.ToList())
                received |= Engine.Call(comp, methodName, out _);
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class MonoBehaviour : Component
    {
        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        public string name;
        public Transform transform = new Transform();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            Engine.s_objects.Add(this);
        }

        /// <summary>
        /// Only the flag changes here; Unity also calls OnEnable or OnDisable, and deactivation
        /// stops its coroutines there at once.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T comp = new T();
            comp.gameObject = this;
            m_components.Add(comp);
            // Awake runs here even on an inactive GameObject; Unity puts it off until the object
            // is first active.
            Engine.Call(comp, "Awake");
            return comp;
        }
    }

    public class Transform
    {
        public Vector3 position;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) { return Math.Min(Math.Max(value, min), max); }
        public static float Max(float a, float b) { return Math.Max(a, b); }
    }

    public static class Random
    {
        private static readonly System.Random s_random = new System.Random();
        public static int Range(int min, int max) { return s_random.Next(min, max); }
        /// <summary>
        /// The upper bound is exclusive here, unlike Unity's float Range, which can return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)s_random.NextDouble() * (max - min); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1f;
    }

    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, Unknown }

    public static class Application
    {
        public static SystemLanguage systemLanguage
        {
            get
            {
                string language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                // Only Chinese and English are told apart in this stub; Unity reports other
                // languages by name instead of Unknown, and can report ChineseSimplified or
                // ChineseTraditional.
                return language == "zh" ? SystemLanguage.Chinese : language == "en" ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }
    }

    /// <summary>
    /// Ints kept in PlayerPrefs.txt beside the program, so they last from one run to the next.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly string s_path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        private static Dictionary<string, int> s_values;

        private static Dictionary<string, int> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = new Dictionary<string, int>();
                    if (File.Exists(s_path))
                        foreach (string line in File.ReadAllLines(s_path))
                        {
                            int split = line.LastIndexOf('=');
                            s_values[line.Substring(0, split)] = int.Parse(line.Substring(split + 1));
                        }
                }
                return s_values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // The whole file is rewritten on every SetInt here; Unity keeps changes in memory
            // until PlayerPrefs.Save or quitting.
            File.WriteAllLines(s_path, Values.Select(pair => pair.Key + "=" + pair.Value));
        }

        public static void DeleteAll()
        {
            Values.Clear();
            File.Delete(s_path);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        /// <summary>
        /// Reads Resources/path.* beside the program; null when there is no such file.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            // Every file loads as a TextAsset, so any other T gives null in this stub, unlike
            // Unity, which loads any built asset type.
            return file == null ? null : new TextAsset(File.ReadAllText(file)) as T;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    /// <summary>
    /// The engine's frame loop. Awake, Start, Update and OnDestroy are found by name, as the engine finds them.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        private static readonly List<KeyValuePair<Component, IEnumerator>> s_coroutines = new List<KeyValuePair<Component, IEnumerator>>();
        private static readonly Dictionary<Tuple<Type, string>, MethodInfo> s_methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

        /// <summary>
        /// One frame of that many seconds: Start once on each new component of an active GameObject (an
        /// IEnumerator Start runs as a coroutine), then Update on each, then the coroutines resume at the
        /// end of the frame.
        /// </summary>
        public static void RunFrame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.frameCount++;
            foreach (Component comp in Live().Where(comp => !comp.m_started))
            {
                comp.m_started = true;
                object routine;
                Call(comp, "Start", out routine);
                if (routine is IEnumerator && ((IEnumerator)routine).MoveNext())
                    s_coroutines.Add(new KeyValuePair<Component, IEnumerator>(comp, (IEnumerator)routine));
            }
            foreach (Component comp in Live().Where(comp => comp.m_started))
            {
                if (comp.gameObject.m_components.Contains(comp))
                    Call(comp, "Update");
            }
            // Every coroutine resumes each frame here, whatever it yielded; Unity waits for the
            // yielded instruction, such as WaitForSeconds.
            foreach (var coroutine in s_coroutines.ToList())
            {
                // A coroutine stops with its component or when its GameObject is deactivated.
                if (!coroutine.Key.gameObject.activeSelf || !coroutine.Key.gameObject.m_components.Contains(coroutine.Key)
                    || !coroutine.Value.MoveNext())
                    s_coroutines.Remove(coroutine);
            }
        }

        /// <summary>
        /// Unloads the scene: every GameObject is destroyed.
        /// </summary>
        public static void Clear()
        {
            foreach (GameObject go in s_objects.ToList())
                Object.Destroy(go);
            s_coroutines.Clear();
        }

        private static List<Component> Live()
        {
            return s_objects.Where(go => go.activeSelf).SelectMany(go => go.m_components).ToList();
        }

        internal static void Call(Component comp, string method)
        {
            Call(comp, method, out _);
        }

        internal static bool Call(Component comp, string method, out object result)
        {
            var key = Tuple.Create(comp.GetType(), method);
            MethodInfo info;
            if (!s_methods.TryGetValue(key, out info))
                s_methods[key] = info = comp.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            result = info == null ? null : info.Invoke(comp, BindingFlags.DoNotWrapExceptions, null, null, null);
            return info != null;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
    }
}

namespace UnityEngine.Video
{
    /// <summary>
    /// Prepared on its first frame; reaches its end length seconds of frame time after Play().
    /// </summary>
    public class VideoPlayer : Component
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler prepareCompleted;
        public event EventHandler loopPointReached;
        public double length;
        private bool m_prepared;
        private bool m_playing;
        private double m_time;

        public void Play()
        {
            m_playing = true;
            m_time = 0;
        }

        public void Stop()
        {
            m_playing = false;
        }

        void Update()
        {
            if (!m_prepared)
            {
                m_prepared = true;
                prepareCompleted?.Invoke(this);
                return;
            }
            if (!m_playing)
                return;
            m_time += Time.deltaTime;
            if (m_time >= length)
            {
                m_playing = false;
                loopPointReached?.Invoke(this);
            }
        }
    }
}
