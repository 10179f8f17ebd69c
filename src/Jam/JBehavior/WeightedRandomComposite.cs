/*
 * Composite flow node that declares only a float blackboard threshold, which defaults to 0.2. It
 * overrides no lifecycle methods, so running it follows the base Composite behaviour.
 */
using System;
using Unity.Behavior;
using Modifier = Unity.Behavior.Modifier;
using UnityEngine;
using Unity.Properties;

namespace Jam.JBehavior
{
    [Serializable, GeneratePropertyBag]
    [NodeDescription(name: "Weighted Random", 
        description: "Executes a random branch based on weights.", 
        category: "Flow", 
        id: "jam-weighted-random-composite", 
        icon: "Icons/random")]
    public partial class WeightedRandomComposite : Composite
    {
        [SerializeReference] public BlackboardVariable<float> DistanceThreshold = new BlackboardVariable<float>(0.2f);
    }
}
