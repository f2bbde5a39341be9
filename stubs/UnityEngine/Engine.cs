// A stand-in for the Unity engine: its player loop, the scenes that the build lists, and the scene manager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // What the start drives: the scenes it registers by name, the loaded scene's objects, and one frame a call.
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static string scene { get; private set; }
        public static bool quit;
        public static bool justLoaded { get; private set; } // built, and no frame run yet
        internal static string pending;
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float resume)> coroutines = new List<(MonoBehaviour, IEnumerator, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Register(string sceneName, Action build) => builders[sceneName] = build;

        // the current scene's objects go, then the named scene is built
        public static void Load(string sceneName)
        {
            pending = null;
            if (!builders.TryGetValue(sceneName, out Action build))
            {
                Debug.Log("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            objects.Clear();
            coroutines.Clear();
            Physics2D.Clear();
            scene = sceneName;
            justLoaded = true;
            build();
        }

        // one frame of Time.deltaTime with those keys held
        public static void Frame(params KeyCode[] held)
        {
            Input.Hold(held);
            Time.frameCount++;
            justLoaded = false;
            foreach (MonoBehaviour script in Active<MonoBehaviour>().Where(s => !s.started))
            {
                script.started = true;
                Send(script, "Start");
            }
            foreach (MonoBehaviour script in Active<MonoBehaviour>()) Send(script, "FixedUpdate");
            Physics2D.Step();
            foreach (MonoBehaviour script in Active<MonoBehaviour>()) Send(script, "Update");
            foreach (var coroutine in coroutines.ToList())
            {
                if (Time.time >= coroutine.resume)
                {
                    coroutines.Remove(coroutine);
                    Resume(coroutine.owner, coroutine.routine);
                }
            }
            if (pending != null) Load(pending);
        }

        internal static List<T> Active<T>() => objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToList();

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine) => Resume(owner, routine);

        // steps it up to its next yield; a WaitForSeconds holds it that much game time, anything else a frame
        static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.gameObject.activeSelf && routine.MoveNext())
            {
                float wait = routine.Current is WaitForSeconds seconds ? seconds.seconds : Time.deltaTime;
                coroutines.Add((owner, routine, Time.time + wait - Time.deltaTime / 2));
            }
        }

        // calls a method of the script by name, public or not, if its object is active; false when it has none
        internal static bool Send(MonoBehaviour script, string methodName, object value = null)
        {
            var key = (script.GetType(), methodName);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                methods[key] = method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (method == null || !script.gameObject.activeSelf) return method != null;
            object[] arguments = method.GetParameters().Length == 0 ? null : new[] { value };
            method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // the load happens at the end of the frame
        public static void LoadScene(string sceneName) => Engine.pending = sceneName;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Text : Component
    {
        public string text;
    }
}
