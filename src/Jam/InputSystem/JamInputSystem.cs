/*
 * Builds the two input maps in code and relays the Player map's actions to a single IPlayerActions
 * receiver. Move reads the gamepad's left stick and Attack its south button, the same paths
 * Program sends to. Every phase of either action goes to the receiver set through
 * Player.SetCallbacks. Nothing is relayed until the map is enabled and a receiver is set.
 */
using System;
using UnityEngine.InputSystem;

namespace Jam.InputSystem
{
    /// <summary>
    /// The project's input actions, as generated from its input actions asset: map Player with
    /// Move and Attack, map UI with no action the game reads.
    /// </summary>
    public class JamInputSystem
    {
        private readonly InputActionMap m_Player;
        private readonly InputActionMap m_UI;
        private IPlayerActions m_PlayerCallbacks;

        public JamInputSystem()
        {
            m_Player = new InputActionMap("Player");
            InputAction move = m_Player.AddAction("Move", InputActionType.Value, "<Gamepad>/leftStick");
            InputAction attack = m_Player.AddAction("Attack", InputActionType.Button, "<Gamepad>/buttonSouth");
            // The lambdas read m_PlayerCallbacks when they fire, so a receiver set later is still
            // reached, and a null receiver skips the call.
            Bind(move, context => m_PlayerCallbacks?.OnMove(context));
            Bind(attack, context => m_PlayerCallbacks?.OnAttack(context));

            m_UI = new InputActionMap("UI");
        }

        /// <summary>
        /// Each access returns a new struct, but every copy points at this object, so Enable or
        /// SetCallbacks through one copy is seen by all the others.
        /// </summary>
        public PlayerActions Player => new PlayerActions(this);
        public UIActions UI => new UIActions(this);

        private static void Bind(InputAction action, Action<InputAction.CallbackContext> callback)
        {
            // All three phases reach the callback, so OnMove also gets the canceled zero and
            // OnAttack has to filter for performed.
            action.started += callback;
            action.performed += callback;
            action.canceled += callback;
        }

        public struct PlayerActions
        {
            private readonly JamInputSystem m_Wrapper;

            public PlayerActions(JamInputSystem wrapper)
            {
                m_Wrapper = wrapper;
            }

            public bool enabled => m_Wrapper.m_Player.enabled;

            public void Enable() => m_Wrapper.m_Player.Enable();

            public void Disable() => m_Wrapper.m_Player.Disable();

            /// <summary>
            /// This replaces any earlier receiver; only one is called at a time.
            /// </summary>
            public void SetCallbacks(IPlayerActions instance) => m_Wrapper.m_PlayerCallbacks = instance;
        }

        public struct UIActions
        {
            private readonly JamInputSystem m_Wrapper;

            public UIActions(JamInputSystem wrapper)
            {
                m_Wrapper = wrapper;
            }

            public bool enabled => m_Wrapper.m_UI.enabled;

            public void Enable() => m_Wrapper.m_UI.Enable();

            public void Disable() => m_Wrapper.m_UI.Disable();

            /// <summary>
            /// The UI map has no action, so there is nothing to call back.
            /// </summary>
            public void SetCallbacks(IUIActions instance)
            {
            }
        }

        public interface IPlayerActions
        {
            void OnMove(InputAction.CallbackContext context);
            void OnAttack(InputAction.CallbackContext context);
        }

        public interface IUIActions
        {
        }
    }
}
