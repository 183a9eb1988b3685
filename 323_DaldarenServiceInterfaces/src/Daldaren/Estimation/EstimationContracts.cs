namespace Daldaren.Estimation
{
    using Daldaren.Geometry;

    /// <summary>
    /// A CAD linear as the estimation counts it: its length, and whether it closes on itself.
    /// </summary>
    public interface IEstimateCadLinear
    {
        bool IsClosed { get; }

        float GetLength();
    }

    /// <summary>
    /// An elevation that holds CAD entities: it maps its 2D coordinates (along, height) to plan
    /// and back.
    /// </summary>
    public interface IEstimateCadElevation
    {
        LineSeg TransformToPlanViewLineSeg(LineSeg elevationSegment, bool reverse);

        /// <summary>
        /// Places the elevation's 3D coordinates (along, across, height) in the model; Reverse
        /// takes model points back.
        /// </summary>
        Transform3D Transformer { get; }
    }

    /// <summary>
    /// An elevation along a centre line that may be shown mirrored.
    /// </summary>
    public interface IEstimateCadElevationComplexView : IEstimateCadElevation
    {
        bool ElevationReversed { get; }

        LineEq CenterLine { get; }

        LineSeg MirrorElevation(LineSeg segment);
    }
}
