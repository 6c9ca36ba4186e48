// Stand-in for Unity's player loop, on simulated time: messages by name, coroutines, end-of-frame destruction and
// scene loads. The host (example/, tests/) drives it with Step, Run and Settle.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Frames
    {
        /// <summary>
        /// Each frame moves simulated time by this fixed step, whereas Unity's frame time follows
        /// real time and varies from frame to frame.
        /// </summary>
        public const float deltaTime = 1f / 30f;

        internal static float time;
        internal static int frameCount;
        internal static int quiet;
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<Task> requests = new List<Task>();
        internal static AsyncOperation sceneLoad;
        static Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

        /// <summary>
        /// One frame: pending Starts, Update, coroutines, end of frame, destruction, then a scene load if one was
        /// asked for.
        /// </summary>
        public static void Step()
        {
            frameCount++;
            time += deltaTime;
            RunStarts();
            // This loop sends only Update; LateUpdate and FixedUpdate, which Unity also calls each
            // frame, are not sent here.
            foreach (Component c in components.ToArray())
            {
                var behaviour = c as MonoBehaviour;
                if (behaviour != null && behaviour.started && behaviour.isActiveAndEnabled && !behaviour.destroyed)
                    Send(behaviour, "Update");
            }
            foreach (Coroutine c in routines.ToArray())
                if (!c.done && !(c.wait is WaitForEndOfFrame) && Ready(c))
                    Advance(c);
            foreach (Coroutine c in routines.ToArray())
                if (!c.done && c.wait is WaitForEndOfFrame)
                    Advance(c);
            routines.RemoveAll(c => c.done);
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
            if (sceneLoad != null)
                sceneLoad.Advance();
        }

        /// <summary>
        /// Runs frames for the given simulated seconds.
        /// </summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += deltaTime)
            {
                WaitForRequests();
                Step();
            }
        }

        /// <summary>
        /// Runs frames until the game waits: no Start pending, no scene loading, no web request open, and every
        /// coroutine finished or waiting on a timer of more than a second.
        /// </summary>
        public static void Settle()
        {
            int frames = 0;
            do
            {
                WaitForRequests();
                Step();
            }
            while (busy && ++frames < 100000);
        }

        public static bool busy
        {
            get
            {
                if (sceneLoad != null || requests.Exists(r => !r.IsCompleted))
                    return true;
                foreach (Component c in components)
                    if (c is MonoBehaviour && !((MonoBehaviour)c).started && ((MonoBehaviour)c).awoken && ((MonoBehaviour)c).isActiveAndEnabled)
                        return true;
                foreach (Coroutine c in routines)
                {
                    if (c.done || (c.wait is Coroutine && !((Coroutine)c.wait).done))
                        continue;
                    if (!(c.wait is WaitForSeconds) || c.resumeTime - time <= 1f)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Web requests answer in no simulated time: the loop waits for them before the next frame.
        /// </summary>
        static void WaitForRequests()
        {
            Task[] open = requests.FindAll(r => !r.IsCompleted).ToArray();
            if (open.Length > 0)
                Task.WaitAll(open, 15000);
            requests.RemoveAll(r => r.IsCompleted);
        }

        static void RunStarts()
        {
            bool again = true;
            while (again)
            {
                again = false;
                foreach (Component c in components.ToArray())
                {
                    var behaviour = c as MonoBehaviour;
                    if (behaviour != null && behaviour.awoken && !behaviour.started && behaviour.isActiveAndEnabled && !behaviour.destroyed)
                    {
                        behaviour.started = true;
                        Send(behaviour, "Start");
                        again = true;
                    }
                }
            }
        }

        internal static void Wake(MonoBehaviour behaviour)
        {
            if (quiet > 0 || behaviour.destroyed)
                return;
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            if (!behaviour.onEnableCalled && behaviour.isActiveAndEnabled)
            {
                behaviour.onEnableCalled = true;
                Send(behaviour, "OnEnable");
            }
        }

        internal static void Disable(MonoBehaviour behaviour)
        {
            if (!behaviour.onEnableCalled)
                return;
            behaviour.onEnableCalled = false;
            Send(behaviour, "OnDisable");
        }

        internal static void Activate(GameObject go)
        {
            if (quiet > 0)
                return;
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy)
                    return;
                if (c is MonoBehaviour)
                    Wake((MonoBehaviour)c);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeInHierarchy)
                    Activate(child.gameObject);
        }

        /// <summary>
        /// OnDisable down the tree; the coroutines of what goes inactive stop, as in Unity.
        /// </summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                var behaviour = c as MonoBehaviour;
                if (behaviour == null)
                    continue;
                behaviour.StopAllCoroutines();
                Disable(behaviour);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    Deactivate(child.gameObject);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            var component = obj as Component;
            if (component != null)
            {
                // Destroying a Transform silently does nothing here, whereas Unity refuses it with
                // a logged error.
                if (component is Transform)
                    return;
                var behaviour = component as MonoBehaviour;
                if (behaviour != null)
                {
                    behaviour.StopAllCoroutines();
                    Disable(behaviour);
                    if (behaviour.awoken)
                        Send(behaviour, "OnDestroy");
                }
                component.gameObject.components.Remove(component);
                components.Remove(component);
                component.destroyed = true;
                return;
            }
            var go = obj as GameObject;
            if (go == null)
            {
                obj.destroyed = true;
                return;
            }
            if (go.activeInHierarchy)
                Deactivate(go);
            DestroyTree(go);
            if (go.transform.parent == null)
                roots.Remove(go);
            else
                go.transform.parent.children.Remove(go.transform);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
                DestroyTree(child.gameObject);
            foreach (Component c in go.components)
            {
                var behaviour = c as MonoBehaviour;
                if (behaviour != null && behaviour.awoken)
                    Send(behaviour, "OnDestroy");
                components.Remove(c);
                c.destroyed = true;
            }
            go.destroyed = true;
        }

        /// <summary>
        /// Unloads every root object not kept by DontDestroyOnLoad, builds the scene, then runs Awake and OnEnable.
        /// </summary>
        internal static void LoadScene(SceneManagement.SceneManager.Entry scene)
        {
            foreach (GameObject root in roots.ToArray())
                if (!root.keep)
                    DestroyNow(root);
            Application.loadedLevelName = scene.name;
            int first = roots.Count;
            quiet++;
            try
            {
                scene.build();
            }
            finally
            {
                quiet--;
            }
            foreach (GameObject root in roots.GetRange(first, roots.Count - first))
                if (root.activeInHierarchy)
                    Activate(root);
        }

        /// <summary>
        /// Calls a message by name: the most derived declaration, public or not, as Unity does.
        /// </summary>
        internal static void Send(MonoBehaviour behaviour, string message, params object[] arguments)
        {
            MethodInfo method;
            string key = behaviour.GetType().FullName + "." + message + "/" + arguments.Length;
            if (!messages.TryGetValue(key, out method))
            {
                Type[] types = Array.ConvertAll(arguments, a => a.GetType());
                // Only a declaration taking exactly the given argument types is found, so an
                // OnCollisionEnter declared without its Collision parameter is never called here,
                // though Unity calls it.
                for (Type t = behaviour.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, types, null);
                messages[key] = method;
            }
            if (method == null)
                return;
            try
            {
                method.Invoke(behaviour, arguments);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Advance(Coroutine c)
        {
            c.frame = frameCount;
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                c.done = true;
                return;
            }
            c.wait = c.routine.Current;
            if (c.wait is WaitForSeconds)
                c.resumeTime = time + ((WaitForSeconds)c.wait).seconds;
        }

        static bool Ready(Coroutine c)
        {
            if (c.wait is WaitForSeconds)
                return time >= c.resumeTime;
            if (c.wait is Coroutine)
                return ((Coroutine)c.wait).done;
            if (c.wait is AsyncOperation)
                return ((AsyncOperation)c.wait).isDone;
            if (c.wait is WWW)
                return ((WWW)c.wait).isDone;
            return c.frame < frameCount;
        }
    }
}
