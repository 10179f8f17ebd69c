/*
 * Runs the enemy behavior nodes by hand, outside any graph: each node's blackboard variables are
 * filled directly, then its IsTrue, Start, Update or End is called in the order a graph would use.
 * The first test covers the working cases on an enemy placed at (3, 0, 4). The second covers the
 * failures when the player reference or a tagged object is missing.
 */
using Jam.Game;
using Jam.Host;
using Unity.Behavior;
using Unity.Behavior.Example;
using UnityEngine;
using Xunit;

namespace Jam.Tests
{
    public class BehaviorTests
    {
        [Fact]
        public void NodesCompareDistanceFleeAndPickATaggedTarget()
        {
            GameSetup game = Play.Gameplay();
            Enemy enemy = Object.Instantiate(game.EnemyA, new Vector3(3f, 0f, 4f), Quaternion.identity).GetComponentInChildren<Enemy>();

            // With the player at the origin, as the flee result below also implies, the enemy is 5
            // away (a 3-4-5 triangle). That is below 5.5, so Lower is true and Greater is false.
            DistanceCondition condition = new DistanceCondition
            {
                Self = new BlackboardVariable<Enemy>(enemy),
                Player = new BlackboardVariable<PlayerReference>(game.Player),
                Operator = new BlackboardVariable<ConditionOperator>(ConditionOperator.Lower),
                Threshold = new BlackboardVariable<float>(5.5f),
            };
            Assert.True(condition.IsTrue());
            condition.Operator.Value = ConditionOperator.Greater;
            Assert.False(condition.IsTrue());

            FleeAction flee = new FleeAction
            {
                Enemy = new BlackboardVariable<Enemy>(enemy),
                Player = new BlackboardVariable<PlayerReference>(game.Player),
            };
            VelocityApply velocity = enemy.GetComponent<VelocityApply>();
            Assert.Equal(Status.Running, flee.Start());
            Assert.Equal(Status.Running, flee.Update());
            // (0.6, 0, 0.8) is the unit vector from the origin toward (3, 0, 4), so fleeing must
            // push straight away at length 1. Comparing ToString output, which rounds to two
            // places, absorbs float error.
            Assert.Equal(new Vector3(0.6f, 0f, 0.8f).ToString(), Play.Get<Vector3>(velocity, "_Velocity").ToString());
            flee.End();
            Assert.Equal(0f, Play.Get<Vector3>(velocity, "_Velocity").magnitude);

            // The stub's FindGameObjectsWithTag returns active objects carrying the tag, so this
            // lone object is the only one the random pick can choose.
            GameObject target = new GameObject("Target") { tag = "Target" };
            SetRandomTargetAction pick = new SetRandomTargetAction
            {
                Target = new BlackboardVariable<GameObject>(),
                TagValue = new BlackboardVariable<string>("Target"),
            };
            Assert.Equal(Status.Success, pick.Update());
            Assert.Same(target, pick.Target.Value);
        }

        [Fact]
        public void NodesFailWithoutPlayerOrTaggedObject()
        {
            GameSetup game = Play.Gameplay();
            Enemy enemy = Object.Instantiate(game.EnemyA, Vector3.zero, Quaternion.identity).GetComponentInChildren<Enemy>();
            DistanceCondition condition = new DistanceCondition
            {
                Self = new BlackboardVariable<Enemy>(enemy),
                Player = new BlackboardVariable<PlayerReference>(),
                Operator = new BlackboardVariable<ConditionOperator>(ConditionOperator.Lower),
                Threshold = new BlackboardVariable<float>(5f),
            };
            Assert.False(condition.IsTrue());

            GameObject kept = new GameObject("Kept");
            SetRandomTargetAction pick = new SetRandomTargetAction
            {
                Target = new BlackboardVariable<GameObject>(kept),
                TagValue = new BlackboardVariable<string>("Missing"),
            };
            Assert.Equal(Status.Failure, pick.Update());
            Assert.Same(kept, pick.Target.Value);
        }
    }
}
