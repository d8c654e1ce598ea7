// Stand-in for the Unity engine (UnityEngine): only the members that the game's scripts call, and
// what the console player needs to build a scene and run frames. It is not Unity; nothing is drawn.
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
        internal virtual bool IsDestroyed => false;

        static bool IsNull(Object o) => o is null || o.IsDestroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        /// <summary>
        /// Clones the object with its children and components. Fields that point inside the
        /// original point at the clone's copies; other fields keep their values.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copies = new Dictionary<Object, Object>();
            GameObject clone = CopyTree(source, copies);
            foreach (var pair in copies)
            {
                if (pair.Key is Component component && !(component is Transform))
                {
                    CopyFields(component, (Component)pair.Value, copies);
                }
            }
            clone.name = source.name + "(Clone)";
            clone.transform.SetParent(parent, false);
            return (T)copies[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(source.name) { active = source.active };
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            // Only localPosition and localScale carry over. The clone's offsetMin, offsetMax and
            // sizeDelta stay zero, unlike Unity, which copies them.
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Skip(1))
            {
                copies[component] = copy.AddComponent(component.GetType());
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, copies).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> copies)
        {
            for (Type type = source.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
            {
                // Every field is copied, private ones included, unlike Unity, which copies only
                // serialized fields and leaves the others at their defaults.
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(copy, Remap(field.GetValue(source), copies));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object target && copies.TryGetValue(target, out Object copy)) return copy;
            if (!(value is IList list)) return value;
            var listCopy = (IList)Activator.CreateInstance(value.GetType());
            foreach (object item in list) listCopy.Add(Remap(item, copies));
            return listCopy;
        }

        /// <summary>Removes the object at the end of the frame in which the delay is over.</summary>
        public static void Destroy(Object obj, float t = 0)
        {
            // Only a GameObject is accepted: a Component throws InvalidCastException here, whereas
            // Unity removes just that component.
            PlayerLoop.destroys.Add(((GameObject)obj, PlayerLoop.now + t));
        }

        /// <summary>Detaches and removes the object at once.</summary>
        public static void DestroyImmediate(Object obj)
        {
            var gameObject = (GameObject)obj;
            gameObject.transform.SetParent(null, false);
            PlayerLoop.roots.Remove(gameObject);
            gameObject.MarkDestroyed();
        }
    }

    public class GameObject : Object
    {
        public string name;
        internal bool active = true;
        bool destroyed;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform, even one made in code, where Unity gives a plain
            // Transform.
            AddComponent(typeof(RectTransform));
        }

        internal override bool IsDestroyed => destroyed;

        internal void MarkDestroyed()
        {
            destroyed = true;
            foreach (Transform child in transform.children) child.gameObject.MarkDestroyed();
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only the flag changes. No OnEnable or OnDisable is sent, and Awake waits for the
            // next Frame, where Unity calls it at once on first activation.
            active = value;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool IsDestroyed => gameObject.IsDestroyed;
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // Parent scale is ignored, unlike Unity, which scales the child's offset.
            get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform is null ? value : value - parentTransform.position;
        }

        /// <summary>Setting the parent keeps the world position, as in Unity.</summary>
        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        /// <summary>An object that leaves a parent in the scene becomes a root of the scene.</summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            if (parentTransform is null) PlayerLoop.roots.Remove(gameObject);
            else parentTransform.children.Remove(this);
            if (newParent is null) PlayerLoop.roots.Add(gameObject);
            else newParent.children.Add(this);
            parentTransform = newParent;
            if (worldPositionStays) position = world;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin, offsetMax, sizeDelta;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        /// <summary>Runs the routine at once up to its first yield; the frame loop resumes it.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            if (coroutine.Step()) PlayerLoop.coroutines.Add(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            PlayerLoop.coroutines.Remove(coroutine);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;

        internal bool Step()
        {
            if (!routine.MoveNext()) return false;
            // A yield of null or WaitForEndOfFrame sets no delay. A routine started during Update
            // is therefore resumed again in the same frame, where Unity would wait for the next
            // frame.
            resumeAt = PlayerLoop.now + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    /// <summary>
    /// The frame loop of the stand-in: game time is simulated in fixed steps of 1/30 s.
    /// </summary>
    public static class PlayerLoop
    {
        public const float step = 1 / 30f;
        const double epsilon = 1e-6;
        static int frameCount;
        internal static double now => frameCount / 30.0;
        public static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<DG.Tweening.Tween> tweens = new List<DG.Tweening.Tween>();
        internal static readonly List<(GameObject gameObject, double at)> destroys = new List<(GameObject, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static void Reset()
        {
            frameCount = 0;
            roots.Clear();
            coroutines.Clear();
            tweens.Clear();
            destroys.Clear();
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / step); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            var behaviours = new List<MonoBehaviour>();
            foreach (GameObject root in roots.ToArray()) Collect(root, behaviours);
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.awoken && Running(behaviour)) { behaviour.awoken = true; Send(behaviour, "Awake"); }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.awoken && !behaviour.started && Running(behaviour)) { behaviour.started = true; Send(behaviour, "Start"); }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && Running(behaviour)) Send(behaviour, "Update");
            }

            foreach (DG.Tweening.Tween tween in tweens.ToArray())
            {
                double progress = (now - tween.startTime) / tween.duration;
                if (tween.target == null) tweens.Remove(tween);
                else if (progress < 1 - epsilon) tween.apply((float)progress);
                else { tween.apply(1); tweens.Remove(tween); }
            }

            // A coroutine stops when its object is deactivated or destroyed, as in Unity.
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutines.Contains(coroutine)) continue;
                if (!Running(coroutine.owner)) coroutines.Remove(coroutine);
                else if (now + epsilon >= coroutine.resumeAt && !coroutine.Step()) coroutines.Remove(coroutine);
            }

            foreach (var destroy in destroys.ToArray())
            {
                if (now + epsilon < destroy.at) continue;
                destroys.Remove(destroy);
                if (destroy.gameObject != null) Object.DestroyImmediate(destroy.gameObject);
            }
            frameCount++;
        }

        static bool Running(MonoBehaviour behaviour) => behaviour != null && behaviour.gameObject.activeInHierarchy;

        static void Collect(GameObject gameObject, List<MonoBehaviour> behaviours)
        {
            if (!gameObject.active) return;
            behaviours.AddRange(gameObject.GetComponents<MonoBehaviour>());
            foreach (Transform child in gameObject.transform.children.ToArray()) Collect(child.gameObject, behaviours);
        }

        static void Send(MonoBehaviour behaviour, string message)
        {
            var key = (behaviour.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                method = messages[key] = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            }
            method?.Invoke(behaviour, null);
        }
    }

    public static class Time
    {
        public static float time => (float)PlayerLoop.now;
        /// <summary>
        /// This is always the fixed step of 1/30 s, where Unity gives the measured length of the
        /// last frame.
        /// </summary>
        public static float deltaTime => PlayerLoop.step;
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

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        // Approximate, as in Unity.
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 toTarget = target - current;
            float distance = toTarget.magnitude;
            return distance <= maxDistanceDelta || distance == 0 ? target : current + toTarget * (maxDistanceDelta / distance);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color grey => new Color(0.5f, 0.5f, 0.5f);
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color yellow => new Color(1, 0.92f, 0.016f);
    }

    public static class ColorUtility
    {
        /// <summary>Reads "#RRGGBB" or "#RRGGBBAA".</summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = default;
            string hex = htmlString.TrimStart('#');
            // Only 6 or 8 hex digits are read; Unity also accepts the short forms #RGB and #RGBA
            // and colour names.
            if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, null, out uint value)) return false;
            if (hex.Length == 6) value = value << 8 | 0xFF;
            color = new Color((value >> 24) / 255f, (value >> 16 & 0xFF) / 255f, (value >> 8 & 0xFF) / 255f, (value & 0xFF) / 255f);
            return true;
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public static class Random
    {
        internal static readonly System.Random generator = new System.Random();

        /// <summary>An int from min to max, max excluded.</summary>
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class ParticleSystem : Component
    {
        public struct MainModule { public float duration; }

        public MainModule main = new MainModule { duration = 5 };
        public bool isPlaying;

        /// <summary>
        /// The flag stays true until Stop, whereas a non-looping Unity system stops playing once
        /// its particles have finished.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class TrailRenderer : Component
    {
        public bool enabled = true;
    }

    public class Texture2D
    {
        public readonly int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite
    {
        public Texture2D texture;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080 by 1920, where Unity reports the real display.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    /// <summary>
    /// Saved in a file beside the running program, so that a save outlives a restart and the
    /// tests, which run from their own folder, never touch the player's save.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static readonly Dictionary<string, string> values = File.Exists(path)
            ? File.ReadAllLines(path).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1])
            : new Dictionary<string, string>();

        /// <summary>
        /// A key stored with SetString that holds no integer throws here, whereas Unity's GetInt
        /// returns the default for such a key.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out string value) ? value : defaultValue;
        public static void SetInt(string key, int value) => SetString(key, value.ToString(CultureInfo.InvariantCulture));

        public static void SetString(string key, string value)
        {
            values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        static void Save() => File.WriteAllLines(path, values.Select(pair => pair.Key + "=" + pair.Value));
    }

    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English }

    public static class Application
    {
        /// <summary>Chinese when the LANG environment variable starts with zh.</summary>
        public static SystemLanguage systemLanguage =>
            (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("zh") ? SystemLanguage.Chinese : SystemLanguage.English;
    }
}
