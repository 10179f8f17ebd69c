using Jam.InputSystem;
using UnityEngine;

namespace Jam.Input
{
    /// <summary>
    /// Receives the UI map's input; the map has no action the game reads.
    /// </summary>
    public sealed class UIInputListener : MonoBehaviour, JamInputSystem.IUIActions
    {
    }
}
