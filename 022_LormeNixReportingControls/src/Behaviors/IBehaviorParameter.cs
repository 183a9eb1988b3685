namespace LormeNix.Reporting.Controls.Behaviors
{
    /// <summary>
    /// Base contract for parameters passed to commands invoked by behaviors.
    /// </summary>
    public interface IBehaviorParameter
    {
        /// <summary>
        /// Gets the object associated with the source of the behavior.
        /// </summary>
        object Tag { get; }
    }
}
