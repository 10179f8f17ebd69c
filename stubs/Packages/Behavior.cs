// Stand-in for Unity's Behavior package, written from this project's calls; not Unity's code.
// A graph agent's part is played by calling a node's Start, Update and End (an abort).
using System;

namespace Unity.Behavior
{
    public enum Status
    {
        /// <summary>
        /// This stub has only three values; Unity's Status also has others, such as Waiting.
        /// </summary>
        Running,
        Success,
        Failure
    }

    public abstract class Node
    {
        protected virtual Status OnStart() => Status.Running;

        protected virtual Status OnUpdate() => Status.Success;

        protected virtual void OnEnd()
        {
        }

        public Status Start() => Ended(OnStart());

        public Status Update() => Ended(OnUpdate());

        public void End() => OnEnd();

        /// <summary>
        /// As the graph agent does, a node that succeeds or fails ends in the same tick.
        /// </summary>
        private Status Ended(Status status)
        {
            if (status != Status.Running)
            {
                OnEnd();
            }
            return status;
        }
    }

    public abstract class Action : Node
    {
    }

    public abstract class Composite : Node
    {
    }

    public abstract class Modifier : Node
    {
    }

    public abstract class Condition
    {
        public abstract bool IsTrue();
    }

    [Serializable]
    public class BlackboardVariable<T>
    {
        public BlackboardVariable()
        {
        }

        public BlackboardVariable(T value) => Value = value;

        public T Value { get; set; }

        public static implicit operator T(BlackboardVariable<T> variable) => variable.Value;
    }

    public enum ConditionOperator
    {
        Equal,
        NotEqual,
        Greater,
        Lower,
        GreaterOrEqual,
        LowerOrEqual
    }

    public static class ConditionUtils
    {
        public static bool Evaluate<T>(T left, ConditionOperator op, T right) where T : IComparable<T>
        {
            int order = left.CompareTo(right);
            switch (op)
            {
                case ConditionOperator.Equal: return order == 0;
                case ConditionOperator.NotEqual: return order != 0;
                case ConditionOperator.Greater: return order > 0;
                case ConditionOperator.Lower: return order < 0;
                case ConditionOperator.GreaterOrEqual: return order >= 0;
                default: return order <= 0;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class NodeDescriptionAttribute : Attribute
    {
        /// <summary>
        /// The arguments are dropped in this stub; Unity's attribute keeps them for the editor.
        /// </summary>
        public NodeDescriptionAttribute(string name = "", string description = "", string story = "", string category = "", string icon = "", string id = "")
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ConditionAttribute : Attribute
    {
        public ConditionAttribute(string name = "", string description = "", string story = "", string category = "", string id = "")
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ComparisonAttribute : Attribute
    {
    }
}
