using Daldaren.Geometry;

// The arc and spline input contracts and the 3D interaction's event (written from part 190's
// callers; no part declares them). Members are added as callers are brought in.
namespace Daldaren.Shared
{
    /// <summary>
    /// The input of an arc: how it is given.
    /// </summary>
    public partial interface IArcInputProperties
    {
        Daldaren.Shared.DisplayProperties.ArcInputMethod InputMethod { get; }

        /// <summary>
        /// The distance the arc is offset from the segment it is drawn on (0 for none).
        /// </summary>
        float OffsetDistance { get; }

        Daldaren.Shared.DisplayProperties.ArcSegmentAllocationType SegmentAllocation { get; }

        /// <summary>
        /// The length of the arc's straight segments (by length).
        /// </summary>
        float SegmentLength { get; }

        /// <summary>
        /// The number of the arc's straight segments.
        /// </summary>
        int SegmentQuantity { get; }
    }

    /// <summary>
    /// The input of a spline: how it is given.
    /// </summary>
    public partial interface ISplineInputProperties
    {
        Daldaren.DisplayProperties.SplineInputMethod InputMethod { get; }
    }

    /// <summary>
    /// The grid of an arc's input.
    /// </summary>
    public interface IDisplayArcInputProperties
    {
        IArcInputProperties ArcProperties { get; }

        Daldaren.Shared.DisplayProperties.ArcInputOptions InputOptions { get; set; }
    }

    /// <summary>
    /// The grid of a spline's input.
    /// </summary>
    public interface IDisplaySplineInputProperties
    {
        ISplineInputProperties SplineProperties { get; }

        /// <summary>
        /// Whether the grid lets the user change how the spline is input.
        /// </summary>
        bool CanEditInputType { get; set; }
    }

    /// <summary>
    /// A pick in a 3D view: the primitive under the cursor.
    /// </summary>
    public partial class UserInput3DInteractionEventArgs : System.EventArgs
    {
    }
}
