namespace Jam.Events
{
    /// <summary>
    /// Marker for the events that EventAPI carries.
    /// </summary>
    public interface IEventContext
    {
    }
}
