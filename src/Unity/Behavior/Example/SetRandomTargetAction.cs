/*
 * Behavior graph action that picks a random object carrying the tag held in TagValue and stores it
 * in the Target blackboard variable. It fails when no object has that tag.
 */
using System;
using Unity.Behavior;
using Unity.Properties;
using UnityEngine;
using Action = Unity.Behavior.Action;

namespace Unity.Behavior.Example
{
    [Serializable, GeneratePropertyBag]
    [NodeDescription("Set Random Target", 
        "Assigns a target to a random object matching a given tag.",
        "Set Random Target [Target] From Tag [TagValue]",
        "", 
        "",
        "4daff47ae1c14ec780056d158e5e0953")]
    public partial class SetRandomTargetAction : Action
    {
        [SerializeReference] public BlackboardVariable<GameObject> Target;
        [SerializeReference] public BlackboardVariable<string> TagValue;

        protected override Status OnUpdate()
        {
            // Find all objects with the given tag.
            GameObject[] potentialTargets = GameObject.FindGameObjectsWithTag(TagValue);

            if (potentialTargets == null || potentialTargets.Length == 0)
            {
                return Status.Failure;
            }
            
            // With int bounds, Range excludes the maximum, so with three matches the index is 0, 1
            // or 2.
            int randomIndex = UnityEngine.Random.Range(0, potentialTargets.Length);
            Target.Value = potentialTargets[randomIndex];
            
            return Status.Success;
        }
    }
}
