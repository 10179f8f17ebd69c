namespace Jam.Enumerators
{
    /// <summary>
    /// Character actions carried by JActionEvent; AnimationController and AudioController index
    /// their arrays by these values, so the order is fixed.
    /// </summary>
    public enum EAction
    {
        Attack,
        Move,
        Flash,
        Death,
        DeMask,
        Cough,

        /// <summary>
        /// The death an Enemy emits: state true when it dies, false when it spawns.
        /// </summary>
        KILL = Death
    }
}
