/*
 * Behavior-graph action named as a range check that reports Running when started and Success on
 * its first update. It never reads its Self or Player fields.
 */
using System;
using Jam.Game;
using Unity.Behavior;
using UnityEngine;
using Action = Unity.Behavior.Action;
using Unity.Properties;

[Serializable, GeneratePropertyBag]
[NodeDescription(name: "InRange", story: "[Self] is in range of [Player]", category: "Flow/Conditional", id: "1e774561d647e9c2c8268782ae36e8b5")]
public partial class InRangeAction : Action
{
    [SerializeReference] public BlackboardVariable<Enemy> Self;
    [SerializeReference] public BlackboardVariable<PlayerReference> Player;

    protected override Status OnStart()
    {
        return Status.Running;
    }

    protected override Status OnUpdate()
    {
        // Returning Success lets a parent sequence move on during the next tick.
        return Status.Success;
    }

    protected override void OnEnd()
    {
    }
}
