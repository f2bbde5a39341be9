// A stand-in for the Unity engine: game objects, their components and the engine's services, as the scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;
        internal readonly List<Component> components = new List<Component>();

        // belongs to the loaded scene
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            foreach (Type type in components)
            {
                AddComponent(type);
            }
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        /// <summary>
        /// Only this flag changes here: no children follow and no OnEnable or OnDisable is sent, as
        /// Unity would do.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // calls the method by name, public or not, on each script of the object
        public void SendMessage(string methodName, object value = null)
        {
            if (!components.OfType<MonoBehaviour>().Aggregate(false, (received, script) => Engine.Send(script, methodName, value) | received))
            {
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name) => Engine.objects.Find(o => o.activeSelf && o.name == name);
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string name => gameObject.name;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    // no hierarchy: a parent only makes localPosition relative to it
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Transform parent;

        public Vector3 up => rotation * new Vector3(0, 1, 0);

        public Vector3 localPosition
        {
            get => parent == null ? position : position - parent.position;
            set => position = parent == null ? value : parent.position + value;
        }

        /// <summary>
        /// worldPositionStays is ignored; position stays in world space, which matches Unity's
        /// true, whereas Unity's false would keep the local values instead.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays) => this.parent = parent;
    }

    // a blank placeholder with a name
    public class Sprite
    {
        public string name;

        public Sprite(string name) => this.name = name;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public enum TextAnchor { }

    public enum TextAlignment { }

    public class TextMesh : Component
    {
        public TextAnchor anchor;
        public TextAlignment alignment;
        public string text;
        public int fontSize;
        public Color color;
    }

    // no sound here: it only knows whether it plays
    public class AudioSource : Component
    {
        public bool loop;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, whereas Unity's turns false when a non-looping clip
        /// ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static int frameCount { get; internal set; }
        /// <summary>
        /// Every frame here lasts exactly 0.02, unlike Unity, where deltaTime varies with the frame
        /// rate; so time is frameCount times 0.02.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
        public static float time => frameCount * 0.02f;
    }

    public enum KeyCode { LeftArrow, RightArrow, UpArrow, DownArrow, A, D, W, S, LeftShift, RightShift, Escape }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();

        internal static void Hold(KeyCode[] keys)
        {
            heldBefore = held;
            held = new HashSet<KeyCode>(keys);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);

        public static float GetAxisRaw(string axisName) => axisName switch
        {
            "Horizontal" => Pressed(KeyCode.RightArrow, KeyCode.D) - Pressed(KeyCode.LeftArrow, KeyCode.A),
            "Vertical" => Pressed(KeyCode.UpArrow, KeyCode.W) - Pressed(KeyCode.DownArrow, KeyCode.S),
            _ => throw new ArgumentException("Input Axis " + axisName + " is not setup.")
        };

        static float Pressed(KeyCode key, KeyCode other) => GetKey(key) || GetKey(other) ? 1 : 0;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);

        // no renderer here
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public static class Resources
    {
        // the game ships no Resources folder
        public static object Load(string path, Type systemTypeInstance) => null;
    }

    public static class Application
    {
        // the folder Assets beside the running program, as in a built game
        public static string dataPath = Path.Combine(AppContext.BaseDirectory, "Assets");

        public static void Quit() => Engine.quit = true;
    }
}
