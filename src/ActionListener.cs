/*
 * Subscribes to action events while the component exists, and passes to subclasses only those
 * raised for this object's parent.
 */
using Jam.Events;
using Jam.Events.JEvent;
using UnityEngine;

public abstract class ActionListener : MonoBehaviour
{
    protected abstract void OnAction(Jam.Enumerators.EAction action, bool enabled);

    protected virtual void Awake()
    {
        EventAPI.Connect<JActionEvent>(OnAction);
    }

    private void OnDestroy()
    {
        EventAPI.Disconnect<JActionEvent>(OnAction);
    }

    private void OnAction(IEventContext eventContext)
    {
        JActionEvent ctx = (JActionEvent)eventContext;

        // Events from every other object are dropped here, so each listener reacts only to its own
        // parent.
        if (transform.parent.gameObject != ctx.gameObject)
        {
            return;
        }

        OnAction(ctx.action, ctx.state);
    }
}
