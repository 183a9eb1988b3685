namespace Daldaren.ServiceInterfaces
{
    using System;
    using Daldaren.Geometry;

    /// <summary>
    /// An entity whose end lines a fascia can be cut to (part 024's fascia utilities): the end
    /// line a line from a fixed point meets first, and the line opposite an end.
    /// </summary>
    public interface IAllowFasciaInput : IEntity, ISelectable
    {
        /// <summary>
        /// The end line that the line from fixedPt towards directionalPt (or away from it) meets,
        /// with the point where it meets it; null when none.
        /// </summary>
        Enum FindAutoEndLine(LineSeg refLine, FPoint fixedPt, FPoint directionalPt, bool away, out FPoint point, bool includeAll);

        Enum GetOppositeTrimLine(Enum end);
    }
}
