/*
 * Behavior-graph action that, on every tick, pushes the enemy directly away from the player across
 * the horizontal plane, and stops the enemy when the node ends.
 */
using System;
using Jam.Game;
using Unity.Behavior;
using UnityEngine;
using Action = Unity.Behavior.Action;
using Unity.Properties;

[Serializable, GeneratePropertyBag]
[NodeDescription(name: "Flee", story: "[Enemy] flees from [Player]", category: "Action", id: "6dc72f65e7d62190e7fe90b6a8b09bd5")]
public partial class FleeAction : Action
{
    [SerializeReference] public BlackboardVariable<Enemy> Enemy;
    [SerializeReference] public BlackboardVariable<PlayerReference> Player;

    protected override Status OnStart()
    {
        return Status.Running;
    }

    protected override Status OnUpdate()
    {
        var playerPosition = Player.Value.player.transform.position;
        // Zeroing both heights keeps the direction flat, so a height difference never tilts the
        // velocity.
        playerPosition.y = 0;
        var position = Enemy.Value.transform.position;
        position.y = 0;
        
        var moveDirection = position - playerPosition;
        
        // The direction runs from the player to the enemy, which points away from the player. For
        // example, an enemy at (3,0,4) with the player at the origin gives (0.6,0,0.8) once
        // normalized.
        Enemy.Value.SetVelocity(moveDirection.normalized);
        
        // Keeps running, so the enemy flees until the graph ends the node.
        return Status.Running;
    }

    protected override void OnEnd()
    {
        // Clearing the velocity stops the enemy instead of leaving it drifting after the node
        // ends.
        Enemy.Value.SetVelocity(Vector3.zero);
    }
}
