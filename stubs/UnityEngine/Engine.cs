// Stand-in for the Unity engine (UnityEngine): a plain host that lets the game's scripts run
// outside Unity, not a rebuild of it. It keeps the scene's objects and their components, runs the
// frame loop (Awake, Start, Update, trigger contacts, Invoke, coroutines, OnGUI, leaving the
// camera's view, Destroy and scene loads at the end of the frame) and renders nothing. Host is the
// part that the start drives: the build list, the frames and the keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>The build list: each scene's name with the code that builds it.</summary>
        public static readonly List<(string name, Action build)> Scenes = new List<(string, Action)>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static bool Running = true;
        /// <summary>While set, new objects are prefabs: outside the scene, copied by Instantiate.</summary>
        public static bool MakingPrefabs;
        internal static Scene active;
        internal static int next = -1;
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, float at, string method)> timers = new List<(MonoBehaviour, float, string)>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static void Load(string name) => Load(Scenes.FindIndex(s => s.name == name));

        public static void Load(int index)
        {
            foreach (var o in objects.ToList()) Remove(o);
            touching.Clear();
            active = new Scene { name = Scenes[index].name, buildIndex = index };
            Scenes[index].build();
        }

        public static GameObject Find(string name) => objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault();

        /// <summary>The key counts as pressed in the next frame.</summary>
        public static void Press(KeyCode key) => pressed.Add(key);

        public static void Frame()
        {
            // Each frame is a fixed step taken from targetFrameRate, not measured time as in
            // Unity, and smoothDeltaTime simply equals deltaTime.
            Time.unscaledDeltaTime = Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1 / 60f;
            Time.deltaTime = Time.smoothDeltaTime = Time.unscaledDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            (down, pressed) = (pressed, down);
            pressed.Clear();
            GUI.LastText = null;
            var behaviours = Live().OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
            foreach (var b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in behaviours) Call(b, "Update");
            Contacts();
            foreach (var t in timers.Where(t => t.at <= Time.time).ToList())
            {
                timers.Remove(t);
                Call(t.owner, t.method);
            }
            foreach (var r in routines.ToList())
                if (!r.routine.MoveNext()) routines.Remove(r);
            foreach (var b in behaviours) Call(b, "OnGUI");
            var camera = Camera.main;
            foreach (var o in objects.Where(o => o.activeInHierarchy).ToList())
            {
                bool inView = camera != null && camera.Sees(o.transform.position);
                if (o.seen && !inView) o.Deliver("OnBecameInvisible", null);
                o.seen = inView;
            }
            foreach (var o in doomed.ToList()) Remove(o);
            doomed.Clear();
            if (next >= 0) Load(next);
            next = -1;
        }

        static List<Component> Live() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();

        /// <summary>Both objects get OnTriggerEnter2D when their colliders start to overlap.</summary>
        static void Contacts()
        {
            var colliders = Live().OfType<Collider2D>().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, b) = (colliders[i], colliders[j]);
                    var d = a.transform.position - b.transform.position;
                    // Boxes are compared axis-aligned, ignoring rotation, and any two active
                    // colliders count; Unity needs a Rigidbody2D and a trigger collider for
                    // OnTriggerEnter2D, and this stub never sends OnTriggerExit2D.
                    if (Math.Abs(d.x) * 2 > a.size.x + b.size.x || Math.Abs(d.y) * 2 > a.size.y + b.size.y) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    a.gameObject.Deliver("OnTriggerEnter2D", b);
                    b.gameObject.Deliver("OnTriggerEnter2D", a);
                }
            touching = now;
        }

        static void Remove(GameObject o)
        {
            if (!objects.Remove(o)) return;
            foreach (var child in o.transform.children) Remove(child.gameObject);
            foreach (var c in o.components) Call(c, "OnDestroy");
            timers.RemoveAll(t => t.owner.gameObject == o);
            routines.RemoveAll(r => r.owner.gameObject == o);
        }

        /// <summary>Calls the script's method of that name, if it has one; an error is logged, as the
        /// engine does, and the frame goes on.</summary>
        internal static bool Call(Component target, string method, object arg = null)
        {
            var m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return false;
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
            return true;
        }
    }

    public class Object
    {
        public string name;

        /// <summary>Copies the object with its children and components; references inside it point
        /// at the copies.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copies = new Dictionary<Object, Object>();
            var copy = Copy(original as GameObject ?? ((Component)(Object)original).gameObject, null, copies);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var c in copies.Values.OfType<Component>().ToList())
                for (var type = c.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(c) is Object o && copies.TryGetValue(o, out var mapped)) field.SetValue(c, mapped);
                        if (field.GetValue(c) is Object[] array)
                        {
                            var a = (Object[])array.Clone();
                            for (int i = 0; i < a.Length; i++)
                                if (a[i] != null && copies.TryGetValue(a[i], out mapped)) a[i] = mapped;
                            field.SetValue(c, a);
                        }
                    }
            // Awake runs on every copied script, inactive ones included, which Unity skips until
            // they are activated.
            foreach (var c in copies.Values.OfType<MonoBehaviour>().ToList()) Host.Call(c, "Awake");
            return (T)copies[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (var c in source.components)
            {
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour b) b.started = false;
                copy.components.Add(clone);
                copies[c] = clone;
            }
            foreach (var child in source.transform.children.ToList()) Copy(child.gameObject, copy.transform, copies);
            return copy;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            // Only GameObjects are handled: destroying a component does nothing here, whereas
            // Unity removes that component.
            if (obj is GameObject o) Host.doomed.Add(o);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, seen, prefab;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            prefab = Host.MakingPrefabs;
            if (!prefab) Host.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes; Unity would also call OnEnable or OnDisable on the scripts.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            // Awake runs at once even on an inactive object; Unity waits until the object is
            // active.
            if (!prefab) Host.Call(component, "Awake");
            return component;
        }

        /// <summary>
        /// A tag that no object has gives null; Unity also gives null then, but throws if the tag
        /// is not defined, which this stub never checks.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Host.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        /// <summary>Calls the method on every script of the object; as in the engine, a message that no
        /// script takes is an error.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // The missing receiver is written to standard output through Debug.Log, where Unity
            // reports it as an error.
            if (!Deliver(methodName, value)) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        internal bool Deliver(string methodName, object value)
        {
            bool taken = false;
            foreach (var c in components.ToList()) taken |= Host.Call(c, methodName, value);
            return taken;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public new string name => gameObject.name;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        /// <summary>Keeps the world position and rotation.</summary>
        public void SetParent(Transform p)
        {
            var (at, turn) = (position, rotation);
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            (position, rotation) = (at, turn);
        }

        public void Translate(Vector3 translation, Space relativeTo) => position += relativeTo == Space.Self ? rotation * translation : translation;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Calls the method after that many seconds of scaled time.</summary>
        public void Invoke(string methodName, float time) => Host.timers.Add((this, Time.time + time, methodName));

        /// <summary>Runs to the first yield now, then one step a frame after Update.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // The value the routine yields is ignored, so every step lasts one frame whatever it
            // yields, unlike Unity; nothing is returned either, where Unity returns a Coroutine.
            if (routine.MoveNext()) Host.routines.Add((this, routine));
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5, aspect = 16 / 9f;

        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>
        /// Visibility depends only on the object's position inside the camera's rectangle; Unity
        /// sends OnBecameInvisible from renderers.
        /// </summary>
        internal bool Sees(Vector3 p) => Math.Abs(p.x - transform.position.x) <= orthographicSize * aspect && Math.Abs(p.y - transform.position.y) <= orthographicSize;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public string state;

        public void Play(string stateName) => state = stateName;
    }

    public class AudioListener : Behaviour { }

    public class SerializeField : Attribute { }

    public static class Time
    {
        public static float timeScale = 1, deltaTime, smoothDeltaTime, unscaledDeltaTime, time;
    }

    public static class Application
    {
        /// <summary>Sets the frame's step; unset, a frame is 1/60 s.</summary>
        public static int targetFrameRate = -1;

        public static void Quit() => Host.Running = false;
    }

    public enum KeyCode { None, Escape }

    public enum Space { World, Self }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Host.down.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);

        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public record struct Vector2(float x, float y)
    {
        public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => default;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
    }

    /// <summary>The stand-in's rotations are about the z axis alone: eulerZ degrees.</summary>
    public record struct Quaternion(float eulerZ)
    {
        public static Quaternion identity => default;

        public static Quaternion Euler(float x, float y, float z) => new Quaternion(z);

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.eulerZ);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.eulerZ + b.eulerZ);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float r = q.eulerZ * MathF.PI / 180, c = MathF.Cos(r), s = MathF.Sin(r);
            return new Vector3(c * v.x - s * v.y, s * v.x + c * v.y, v.z);
        }
    }

    public record struct Color(float r, float g, float b, float a);

    public record struct Color32(byte r, byte g, byte b, byte a)
    {
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public record struct Rect(float x, float y, float width, float height);

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    /// <summary>Nothing is drawn: the label's text is kept for the host to show.</summary>
    public static class GUI
    {
        public static string LastText;

        public static void Label(Rect position, string text, GUIStyle style) => LastText = text;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1;
        public Color color;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    /// <summary>A load takes effect at the end of the frame.</summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene() => Host.active;

        public static void LoadScene(string sceneName) => LoadScene(Host.Scenes.FindIndex(s => s.name == sceneName));

        public static void LoadScene(int sceneBuildIndex) => Host.next = sceneBuildIndex;
    }
}
