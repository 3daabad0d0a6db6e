// Stand-in for the Unity engine, which can't run here: the engine types that the game's scripts
// call, with only the members they call, doing the engine's work plainly.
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
        public string name;

        /// <summary>Clones a GameObject with its components, as a root object at the given place.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject;
            // Only this object's own components are copied. Its children are not, since Detach
            // empties the copied Transform's child list, unlike Unity, which clones the whole
            // hierarchy.
            var clone = new GameObject(source.name + "(Clone)");
            clone.SetActive(source.activeSelf);
            foreach (var component in source.components)
            {
                // MemberwiseClone also copies a script's started flag, so a clone of a started
                // script never gets Start, unlike Unity, where every clone runs Start.
                var copy = component.Copy();
                if (copy is Transform transform)
                {
                    transform.Detach();
                    transform.position = position;
                    transform.rotation = rotation;
                }
                clone.Attach(copy);
            }
            return clone as T;
        }

        /// <summary>
        /// Removal happens at once, where Unity waits for the end of the frame. Passing a component
        /// does nothing here, while Unity removes that component.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList())
                    Destroy(child.gameObject);
                go.transform.parent = null;
                Engine.objects.Remove(go);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public static void print(object message) => Engine.log.WriteLine(message);

        public void StartCoroutine(IEnumerator routine) => Engine.Run(routine);

        /// <summary>Calls the script's own message method, public or not, if it has one.</summary>
        internal void Call(string method, params object[] args)
        {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, m.GetParameters().Length == 0 ? null : args);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        /// <summary>A Transform replaces the object's own (a RectTransform on UI objects).</summary>
        internal Component Attach(Component component)
        {
            component.gameObject = this;
            if (component is Transform t)
            {
                if (transform != null)
                {
                    t.parent = transform.parent;
                    transform.parent = null;
                    components.Remove(transform);
                }
                transform = t;
            }
            components.Add(component);
            (component as MonoBehaviour)?.Call("Awake");
            return component;
        }

        public void SendMessage(string method, object value)
        {
            // A message with no receiving method is silently skipped. Unity's default
            // RequireReceiver reports an error instead.
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                behaviour.Call(method, value);
        }
    }

    public class Transform : Component
    {
        private Transform parent_transform;
        internal List<Transform> children = new List<Transform>();
        /// <summary>
        /// This is a plain field, not derived from the parent, unlike Unity's world position.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => parent_transform;
            set
            {
                parent_transform?.children.Remove(this);
                parent_transform = value;
                value?.children.Add(this);
            }
        }

        internal void Detach()
        {
            parent_transform = null;
            children = new List<Transform>();
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        /// <summary>
        /// Only direct children with the exact name are matched, so a "a/b" path finds nothing,
        /// unlike Unity.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
    }

    public class RectTransform : Transform
    {
        public Vector3 anchoredPosition3D;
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

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public static Vector3 Cross(Vector3 a, Vector3 b) =>
            new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        /// <summary>The unsigned angle in degrees, 0 when either vector has no length.</summary>
        public static float Angle(Vector3 from, Vector3 to)
        {
            float lengths = from.magnitude * to.magnitude;
            if (lengths < 1e-15f)
                return 0;
            float cos = (from.x * to.x + from.y * to.y + from.z * to.z) / lengths;
            return (float)(Math.Acos(Math.Clamp(cos, -1f, 1f)) * 180 / Math.PI);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>
        /// Takes radians, while Unity's public AngleAxis takes degrees.
        /// </summary>
        internal static Quaternion AngleAxis(float radians, Vector3 axis)
        {
            var s = (float)Math.Sin(radians / 2);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(radians / 2));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }
    }

    public enum ForceMode { VelocityChange }

    public class Rigidbody : Component
    {
        /// <summary>Below this speed (radians a second) the body comes to rest, as a sleeping body does.</summary>
        private const float sleep_speed = 0.1f;
        private Vector3 pending;
        public Vector3 angularVelocity { get; private set; }
        public float maxAngularVelocity = 7;
        public float angularDrag = 0.05f;

        /// <summary>Queued for the next physics step; a body that is not shown takes none.</summary>
        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            if (gameObject.activeInHierarchy)
                pending += torque;
        }

        internal void Step(float dt)
        {
            var velocity = angularVelocity + pending;
            pending = Vector3.zero;
            if (velocity.magnitude > maxAngularVelocity)
                velocity = velocity * (maxAngularVelocity / velocity.magnitude);
            velocity = velocity * Math.Max(0, 1 - dt * angularDrag);
            angularVelocity = velocity.magnitude < sleep_speed ? Vector3.zero : velocity;
            if (angularVelocity.magnitude > 0)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt, angularVelocity / angularVelocity.magnitude) * transform.rotation;
        }
    }

    public class Collider : Component { }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class AudioSource : Component
    {
        public float pitch = 1;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        /// <summary>
        /// Nothing plays and isPlaying stays as it was, unlike Unity, which plays the clip once.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    /// <summary>Animation is drawn by the renderer, which is not here: its calls do nothing.</summary>
    public class Animator : Component
    {
        public void SetBool(string name, bool value) { }
        public void Play(string stateName) { }
    }

    public struct Touch { }

    public class HideInInspector : Attribute { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts a fixed 0.02 seconds, while Unity's deltaTime varies with the frame
        /// rate.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>From min up to but not including max; the bounds may come in either order.</summary>
        public static int Range(int min, int max) =>
            min == max ? min : min < max ? random.Next(min, max) : random.Next(max + 1, min + 1);
    }

    public static class Input
    {
        /// <summary>Set by the host: where the mouse is and whether its button is held.</summary>
        public static Vector3 mousePosition { get; set; }
        public static bool mouseHeld;
        private static bool was_held, down, up;

        internal static void NextFrame()
        {
            down = mouseHeld && !was_held;
            up = !mouseHeld && was_held;
            was_held = mouseHeld;
        }

        /// <summary>
        /// Buttons 1 and 2 always read false here, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
    }

    /// <summary>Saved values, kept in a plain file (one "key, type, value" line each) by Save.</summary>
    public static class PlayerPrefs
    {
        private const string path = "PlayerPrefs.txt";
        private static Dictionary<string, object> saved;

        private static Dictionary<string, object> Values => saved ??= Load();

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key) => Values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static float GetFloat(string key) => Values.TryGetValue(key, out var v) && v is float f ? f : 0;
        public static string GetString(string key) => Values.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value;
        public static void DeleteAll() => Values.Clear();

        public static void Save() => File.WriteAllLines(path, Values.Select(p =>
            p.Key + "\t" + p.Value.GetType().Name + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));

        private static Dictionary<string, object> Load()
        {
            var values = new Dictionary<string, object>();
            if (!File.Exists(path))
                return values;
            foreach (var line in File.ReadAllLines(path))
            {
                var parts = line.Split('\t');
                var type = parts[1] == "Int32" ? typeof(int) : parts[1] == "Single" ? typeof(float) : typeof(string);
                values[parts[0]] = Convert.ChangeType(parts[2], type, CultureInfo.InvariantCulture);
            }
            return values;
        }
    }
}
