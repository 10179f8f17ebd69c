// Stand-in for the Unity engine's UnityEngine.Events and UnityEngine.UI (Button), written from this
// project's calls; not Unity's code. Listeners added in code only; a click is onClick.Invoke().
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> _Listeners = new List<Delegate>();

        protected void Add(Delegate listener) => _Listeners.Add(listener);

        protected void Remove(Delegate listener) => _Listeners.Remove(listener);

        protected Delegate[] Listeners() => _Listeners.ToArray();

        public void RemoveAllListeners() => _Listeners.Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);

        public void RemoveListener(UnityAction call) => Remove(call);

        public void Invoke()
        {
            foreach (UnityAction call in Listeners())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);

        public void RemoveListener(UnityAction<T0> call) => Remove(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Listeners())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        /// <summary>
        /// Here onClick is a plain UnityEvent field; Unity's Button exposes onClick as a property
        /// of type Button.ButtonClickedEvent.
        /// </summary>
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}
