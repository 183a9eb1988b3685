namespace LormeNix.Reporting.Controls.Behaviors
{
    /// <summary>
    /// Provides drag info, passed to commands invoked by drag behaviors.
    /// </summary>
    public interface IDragParameter : IBehaviorParameter
    {
        /// <summary>
        /// Horizontal distance moved during the drag.
        /// </summary>
        double HorizontalDelta { get; }
        /// <summary>
        /// Vertical distance moved during the drag.
        /// </summary>
        double VerticalDelta { get; }
    }
}
