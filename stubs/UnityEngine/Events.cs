// Stand-in for Unity's UnityEvent: persistent calls (wired in a scene, copied with the object) and runtime listeners,
// and the editor's UnityEventTools that a scene builder wires them with.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal class PersistentCall
        {
            internal Object target;
            internal MethodInfo method;
            internal object[] arguments;
        }

        internal List<PersistentCall> persistentCalls = new List<PersistentCall>();

        internal UnityEventBase Copy(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (PersistentCall call in persistentCalls)
            {
                Object target;
                copy.persistentCalls.Add(new PersistentCall { target = map.TryGetValue(call.target, out target) ? target : call.target, method = call.method, arguments = call.arguments });
            }
            return copy;
        }

        /// <summary>
        /// Persistent calls first, on targets not destroyed, then the runtime listeners as they were when invoked.
        /// </summary>
        protected void Invoke(Delegate[] listeners, object[] arguments)
        {
            // Calls here go through reflection, so an exception from a persistent call or a
            // listener arrives wrapped in a TargetInvocationException, whereas Unity calls them as
            // delegates and the exception passes through as it was thrown.
            foreach (PersistentCall call in persistentCalls.ToArray())
                if (call.target != null)
                    call.method.Invoke(call.target, call.arguments);
            foreach (Delegate listener in listeners)
                listener.DynamicInvoke(arguments);
        }
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.Remove(call);
        }

        public void Invoke()
        {
            Invoke(listeners.ToArray(), new object[0]);
        }
    }

    public abstract class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            listeners.Remove(call);
        }

        public void Invoke(T0 arg0)
        {
            Invoke(listeners.ToArray(), new object[] { arg0 });
        }
    }
}

namespace UnityEditor.Events
{
    using UnityEngine.Events;

    public static class UnityEventTools
    {
        public static void AddVoidPersistentListener(UnityEventBase unityEvent, UnityAction call)
        {
            Add(unityEvent, call, new object[0]);
        }

        public static void AddIntPersistentListener(UnityEventBase unityEvent, UnityAction<int> call, int argument)
        {
            Add(unityEvent, call, new object[] { argument });
        }

        static void Add(UnityEventBase unityEvent, Delegate call, object[] arguments)
        {
            unityEvent.persistentCalls.Add(new UnityEventBase.PersistentCall { target = (UnityEngine.Object)call.Target, method = call.Method, arguments = arguments });
        }
    }
}
