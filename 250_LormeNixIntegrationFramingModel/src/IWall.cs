/*
 * Describes a wall: load bearing, interior, grounded and raked flags, its area, thickness, length
 * and rake, its plan polygon, the left end point of its elevation, left and right junction labels,
 * text annotations and user dimensions.
 */
using System.Collections.Generic;
using System.Drawing;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;

namespace LormeNix.Integration.FramingModel
{
    public interface IWall : IModelEntityItem, IEntityItem
    {
        bool IsLoadBearing { get; }
        bool IsInterior { get; }
        float Area { get; }
        float Thickness { get; }
        float Length { get; }
        float Rake { get; }
        bool IsGrounded { get; }
        Polygon2D WallPlanPolygon { get; }
        bool IsFirstPlanPolygonPointOnFront { get; }
        bool IsRaked { get; }
        /// <summary>
        /// The elevation left end point, like the junction labels, has a setter, so it can change
        /// after the wall is built.
        /// </summary>
        Point2D ElevationLeftEndPoint { get; set; }

        /// <summary>
        /// Four overloads of one adjustment take a bare X, a Point2D, a Polygon2D or a
        /// System.Drawing PointF, so callers can pass geometry in either library's types.
        /// </summary>
        float AdjustXRelativeToLeftEnd(float X);
        Point2D AdjustRelativeToLeftEnd(Point2D point);
        Polygon2D AdjustRelativeToLeftEnd(Polygon2D poly);
        PointF AdjustRelativeToLeftEnd(PointF point);

        string LeftJunctionLabel { get; set; }
        string RightJunctionLabel { get; set; }
        IEnumerable<MarkupInterfaces.ITextAnnotation> TextAnnotations { get; }
        IEnumerable<MarkupInterfaces.ISimpleDimension> UserDimensions { get; }
    }
}
