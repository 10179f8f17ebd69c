/*
 * Behavior-graph condition that measures the straight-line distance between the enemy and the
 * player's object and compares it to a threshold with the chosen operator. It reports false
 * whenever either reference is unset, so the graph never compares against a missing target.
 */
using System;
using Jam.Game;
using Unity.Behavior;
using Unity.Properties;
using UnityEngine;
using Modifier = Unity.Behavior.Modifier;

[Serializable, GeneratePropertyBag]
[Condition(name: "Distance ", story: "Distance between [Self] and [Player] [Operator] [Threshold]", category: "Conditions", id: "15560efaf5afc0689fe89b37ff1e9362")]
public class DistanceCondition : Condition
{
    [SerializeReference]
    public BlackboardVariable<Enemy> Self;
    [SerializeReference]
    public BlackboardVariable<PlayerReference> Player;
    [Comparison]
    [SerializeReference] public BlackboardVariable<ConditionOperator> Operator;
    [SerializeReference] public BlackboardVariable<float> Threshold;
    
    public override bool IsTrue()
    {
        if (Self.Value == null || Player.Value == null) {
            return false;
        }
        
        // Uses full 3D positions, height included, unlike the flee action, which flattens both
        // points.
        var distance = Vector3.Distance(Self.Value.transform.position, Player.Value.player.transform.position);
        
        return ConditionUtils.Evaluate(distance, Operator, Threshold.Value);
    }
}
