/*
 * Owns one generated input-actions instance, routes its Player and UI action maps to serialized
 * listener components, and switches which map is enabled through a static entry point backed by
 * the most recently awakened instance.
 */
using Jam.InputSystem;
using UnityEngine;

namespace Jam.Input
{
    public sealed class InputController : MonoBehaviour
    {
        private static InputController s_Instance;

        [SerializeField] private PlayerInputListener _PlayerInput;
        [SerializeField] private UIInputListener _UIInput;

        [SerializeField] private EInput _InitialInput;

        private JamInputSystem _Input;

        private void Awake()
        {
            // SetInput reads this field, so calling it before any Awake has run throws a
            // NullReferenceException.
            s_Instance = this;
            _Input = new JamInputSystem();
            _Input.Player.SetCallbacks(_PlayerInput);
            _Input.UI.SetCallbacks(_UIInput);
            SetInput(_InitialInput);
        }

        public void SetInputInternal(EInput input)
        {
            // Each case enables at most one map; enum values not listed here leave both maps
            // unchanged.
            switch (input)
            {
                case EInput.None:
                    _Input.Player.Disable();
                    _Input.UI.Disable();
                    break;

                case EInput.MainMenu:
                    _Input.Player.Disable();
                    _Input.UI.Enable();
                    break;

                case EInput.Player:
                    _Input.Player.Enable();
                    _Input.UI.Disable();
                    break;
            }
        }

        public static void SetInput(EInput input)
        {
            s_Instance.SetInputInternal(input);
        }
    }
}
