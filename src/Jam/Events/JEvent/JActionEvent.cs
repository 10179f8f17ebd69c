using Jam.Enumerators;
using UnityEngine;

namespace Jam.Events.JEvent
{
    /// <summary>
    /// An action of the character whose root is gameObject; state tells whether it starts or
    /// stops, where that matters.
    /// </summary>
    public class JActionEvent : IEventContext
    {
        public GameObject gameObject;
        public EAction action;
        public bool state;

        public JActionEvent(GameObject gameObject, EAction action, bool state = false)
        {
            this.gameObject = gameObject;
            this.action = action;
            this.state = state;
        }
    }
}
