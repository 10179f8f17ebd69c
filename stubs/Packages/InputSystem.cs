// Stand-in for Unity's Input System package, written from this project's calls; not Unity's code.
// VirtualDevice plays the device: host and tests send a value to a binding path.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public enum InputActionType
    {
        Value,
        Button
    }

    public enum InputActionPhase
    {
        Started,
        Performed,
        Canceled
    }

    public sealed class InputActionMap
    {
        private readonly List<InputAction> _Actions = new List<InputAction>();

        /// <summary>
        /// The name is ignored here; Unity's map keeps it as its name.
        /// </summary>
        public InputActionMap(string name)
        {
        }

        public bool enabled { get; private set; }

        public InputAction AddAction(string name, InputActionType type = InputActionType.Value, string binding = null)
        {
            InputAction action = new InputAction(name, type, binding);
            _Actions.Add(action);
            return action;
        }

        public void Enable()
        {
            enabled = true;
            _Actions.ForEach(action => action.Enable());
        }

        public void Disable()
        {
            enabled = false;
            _Actions.ForEach(action => action.Disable());
        }
    }

    public sealed class InputAction
    {
        internal static readonly List<InputAction> s_All = new List<InputAction>();

        private readonly string _Binding;
        private bool _InProgress;

        /// <summary>
        /// Name and type are ignored here; Unity keeps both, and the type decides when the action
        /// starts and performs.
        /// </summary>
        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null)
        {
            _Binding = binding;
            s_All.Add(this);
        }

        public bool enabled { get; private set; }

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public void Enable() => enabled = true;

        public void Disable()
        {
            enabled = false;
            _InProgress = false;
        }

        /// <summary>
        /// A value away from rest starts the action (once) and performs it; back at rest cancels it.
        /// </summary>
        internal void Receive(string binding, object value)
        {
            if (enabled == false || binding != _Binding)
            {
                return;
            }
            bool actuated = value is Vector2 stick ? stick.x != 0f || stick.y != 0f : Convert.ToSingle(value) >= 0.5f;
            if (actuated)
            {
                if (_InProgress == false)
                {
                    _InProgress = true;
                    started?.Invoke(new CallbackContext(InputActionPhase.Started, value));
                }
                // Performed fires on every actuated send, so a held Button performs again each
                // time, where Unity performs it once per press.
                performed?.Invoke(new CallbackContext(InputActionPhase.Performed, value));
            }
            else if (_InProgress)
            {
                _InProgress = false;
                canceled?.Invoke(new CallbackContext(InputActionPhase.Canceled, value));
            }
        }

        public struct CallbackContext
        {
            private readonly object _Value;

            internal CallbackContext(InputActionPhase phase, object value)
            {
                this.phase = phase;
                _Value = value;
            }

            public InputActionPhase phase { get; }
            public bool started => phase == InputActionPhase.Started;
            public bool performed => phase == InputActionPhase.Performed;
            public bool canceled => phase == InputActionPhase.Canceled;

            /// <summary>
            /// A mismatched type gives default here, where Unity throws.
            /// </summary>
            public TValue ReadValue<TValue>() where TValue : struct => _Value is TValue value ? value : default;
        }
    }

    /// <summary>
    /// The stand-in's device: a value sent to a binding path such as "&lt;Gamepad&gt;/leftStick"
    /// reaches the enabled actions bound to it.
    /// </summary>
    public static class VirtualDevice
    {
        public static void Send(string binding, object value) => InputAction.s_All.ToList().ForEach(action => action.Receive(binding, value));
    }
}
