// Stand-in for the Unity engine's behaviours, coroutines and Invoke.
using System.Collections;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        /// <summary>
        /// Setting enabled only flips the flag here; Unity would also call OnEnable or OnDisable.
        /// </summary>
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public bool isActiveAndEnabled { get { return m_Enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineLoop.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.stopped = true;
            }
        }

        public void StopAllCoroutines()
        {
            EngineLoop.StopCoroutines(this);
        }

        public void Invoke(string methodName, float time)
        {
            EngineLoop.Invoke(this, methodName, time);
        }

        public void CancelInvoke(string methodName)
        {
            EngineLoop.CancelInvoke(this, methodName);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool stopped;
        internal int readyFrame;
        internal float readyTime;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
