// Stand-in for Unity's yield instructions, coroutine handles, async operations and script attributes.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float resumeTime;
        internal int frame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    /// <summary>
    /// A scene load in the background: progress climbs to 0.9 over a few frames, then the scene is activated.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        SceneManagement.SceneManager.Entry scene;

        public bool isDone { get; private set; }
        public float progress { get; private set; }

        internal AsyncOperation(SceneManagement.SceneManager.Entry scene, float progress)
        {
            this.scene = scene;
            this.progress = progress;
            isDone = scene == null;
        }

        internal void Advance()
        {
            if (progress < 0.9f)
            {
                progress = Mathf.Min(0.9f, progress + 0.25f);
                return;
            }
            Frames.sceneLoad = null;
            Frames.LoadScene(scene);
            progress = 1;
            isDone = true;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        /// <summary>
        /// Takes only one type here; Unity's attribute also has constructors for two or three
        /// types, kept in m_Type1 and m_Type2.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }
}
