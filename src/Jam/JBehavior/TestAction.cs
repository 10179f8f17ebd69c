/*
 * Test action node that declares only a float blackboard threshold and overrides no lifecycle
 * methods.
 */
using System;
using Unity.Behavior;
using UnityEngine;
using Unity.Properties;

namespace Jam.JBehavior
{
    [Serializable, GeneratePropertyBag]
    [NodeDescription(name: "Test Action", description: "Test", story: "Test", category: "Action/Test", id: "jam-test-action")]
    public partial class TestAction : Unity.Behavior.Action
    {
        /// <summary>
        /// Starts at 0.2 until the graph assigns a value.
        /// </summary>
        [SerializeReference] public BlackboardVariable<float> DistanceThreshold = new BlackboardVariable<float>(0.2f);
    }
}
