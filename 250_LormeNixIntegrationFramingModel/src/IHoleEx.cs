/*
 * Adds to a hole whether sheeting runs through the opening, whether it is routed, and its polygon
 * outline points.
 */
using System.Collections.Generic;
using System.Drawing;

namespace LormeNix.Integration.FramingModel
{
    public interface IHoleEx : IHole
    {
        bool SheetThroughOpening { get; }
        bool RoutOpening { get; }
        List<PointF> PolygonPoints { get; }
    }
}
