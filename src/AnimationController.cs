/*
 * Turns actions into Animator parameters named in a serialized array indexed by the action's
 * numeric value: Attack fires a trigger, and every other action sets a bool to the event's enabled
 * state.
 */
using UnityEngine;
using System.Linq;

public class AnimationController : ActionListener
{
    [SerializeField] private string[] _Animations;

    private Animator _Animator;

    private readonly static Jam.Enumerators.EAction[] _Triggers = { Jam.Enumerators.EAction.Attack };

    protected override void Awake()
    {
        base.Awake();

        // Searches from the hierarchy root, so the Animator can sit in any branch of the object.
        _Animator = transform.root.GetComponentInChildren<Animator>();
    }

    protected override void OnAction(Jam.Enumerators.EAction action, bool enabled)
    {
        if (_Triggers.Contains(action) == true)
        {
            SetTrigger(_Animations[(int)action]);
        }
        else
        {
            SetBool(_Animations[(int)action], enabled);
        }
    }

    private void SetTrigger(string triggerName)
    {
        _Animator.SetTrigger(triggerName);
    }

    private void SetBool(string paramName, bool enabled)
    {
        _Animator.SetBool(paramName, enabled);
    }
}
