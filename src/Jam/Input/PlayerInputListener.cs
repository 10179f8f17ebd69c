using Jam.Events;
using Jam.Events.JEvent;
using Jam.InputSystem;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Jam.Input
{
    /// <summary>
    /// Turns the Player map's input into game events.
    /// </summary>
    public sealed class PlayerInputListener : MonoBehaviour, JamInputSystem.IPlayerActions
    {
        /// <summary>
        /// Emits the stick value on every change, zero when released.
        /// </summary>
        public void OnMove(InputAction.CallbackContext context)
        {
            EventAPI.Emit(new PlayerMove(context.ReadValue<Vector2>()));
        }

        public void OnAttack(InputAction.CallbackContext context)
        {
            if (context.performed)
            {
                EventAPI.Emit(new PlayerAttack());
            }
        }
    }
}
