using UnityEngine;

namespace Jam.Events.JEvent
{
    /// <summary>
    /// The move input changed; zero when released.
    /// </summary>
    public class PlayerMove : IEventContext
    {
        public Vector2 input;

        public PlayerMove(Vector2 input)
        {
            this.input = input;
        }
    }
}
