// Stand-in for Unity's player loop, clocks, input and scene manager. Engine is the host's handle
// (not Unity's): the host runs each frame, pauses the app and presses keys.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static bool paused = false;

        /// <summary>
        /// Moves the clocks, applies a pending scene load, runs Start then Update, and clears the
        /// pressed keys. While paused only the real-time clock moves.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.realtimeSinceStartup += deltaTime;
            if (paused)
            {
                return;
            }
            Time.deltaTime = deltaTime;
            Time.unscaledDeltaTime = deltaTime;
            Time.time += deltaTime;
            Time.unscaledTime += deltaTime;
            Time.frameCount++;
            SceneManagement.SceneManager.Apply();
            foreach (Component c in Running())
            {
                if (!c.started)
                {
                    c.started = true;
                    Send(c, "Start", null);
                }
            }
            foreach (Component c in Running())
            {
                if (c.started)
                {
                    Send(c, "Update", null);
                }
            }
            pressed.Clear();
        }

        public static void Pause(bool pause)
        {
            paused = pause;
            foreach (GameObject o in objects.ToArray())
            {
                foreach (Component c in o.GetComponents())
                {
                    Send(c, "OnApplicationPause", pause);
                }
            }
        }

        public static void Press(KeyCode key)
        {
            pressed.Add(key);
        }

        private static List<Component> Running()
        {
            List<Component> running = new List<Component>();
            foreach (GameObject o in objects.ToArray())
            {
                if (o.activeInHierarchy)
                {
                    running.AddRange(Array.FindAll(o.GetComponents(), c => !(c is Behaviour b) || b.enabled));
                }
            }
            return running;
        }

        /// <summary>
        /// Calls a public or private method of that name, with the value when it takes one. An
        /// exception in it is logged and the frame goes on, as in Unity.
        /// </summary>
        internal static bool Send(Component c, string name, object value)
        {
            MethodInfo method;
            if (!methods.TryGetValue((c.GetType(), name), out method))
            {
                for (Type t = c.GetType(); method == null && t != typeof(Component); t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                }
                methods[(c.GetType(), name)] = method;
            }
            if (method == null)
            {
                return false;
            }
            try
            {
                method.Invoke(c, method.GetParameters().Length == 0 ? null : new object[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            return true;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        Escape,
        F,
        O,
        U,
    }

    public class AsyncOperation
    {
    }

    public static class Input
    {
        public static Vector3 mousePosition
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.pressed.Contains(key);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static string active = "";
        private static string pending = null;

        /// <summary>
        /// Raised when a load is applied, once the old scene's objects are dropped: the host builds
        /// the new scene's objects here.
        /// </summary>
        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return new Scene { name = active };
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            pending = sceneName;
            return new AsyncOperation();
        }

        internal static void Apply()
        {
            if (pending == null)
            {
                return;
            }
            active = pending;
            pending = null;
            Engine.objects.Clear();
            if (sceneLoaded != null)
            {
                sceneLoaded(GetActiveScene());
            }
        }
    }
}
