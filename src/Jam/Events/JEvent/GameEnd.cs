namespace Jam.Events.JEvent
{
    /// <summary>
    /// The match is over.
    /// </summary>
    public class GameEnd : IEventContext
    {
    }
}
