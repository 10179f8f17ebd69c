namespace Jam.Events.JEvent
{
    /// <summary>
    /// The attack input was performed.
    /// </summary>
    public class PlayerAttack : IEventContext
    {
    }
}
