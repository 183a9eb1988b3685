/*
 * Moves a point along a line equation by a distance the user types in. GetDialog builds a
 * single-field distance grid that starts at 0. HandleDialog reads that distance back and computes
 * the new point. Whether the dialog appears at all is decided by the base class.
 */
using System.Drawing;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using LormeNix.DisplayProperties;
using Daldaren.Interfaces;

namespace Daldaren.EntityManager.Assistant
{
    class LineEquationPointOffsetStrategy : PointOffsetStrategyBase
    {
        LineEq lineEquation;
        LineEq LineEquation
        {
            get { return lineEquation; }
            set { lineEquation = value; }
        }
        public LineEquationPointOffsetStrategy(LineEq lineEquation, bool shiftTurnsONOffsetXY, bool enableSuppressAdditionalXYOffset,
                                             int xyDisplayCount, bool shift, bool offsetDialogPopupReversed, int jobEntityCount, bool autoSetStartAtOriginInEmptyJob)
            : base(shiftTurnsONOffsetXY, enableSuppressAdditionalXYOffset, xyDisplayCount, shift, offsetDialogPopupReversed, jobEntityCount, autoSetStartAtOriginInEmptyJob)
        {
            LineEquation = lineEquation;
        }
        public override void GetDialog(CommandStep step)
        {
            step.Prompt = "Enter an offset";
            DistanceProperties distanceObject = new DistanceProperties(0);
            step.ModalGridStyle = (PropertyGridStyleBase)new PropertyGridSingleObjectStyle("Enter an offset", distanceObject);
        }

        public override Vector3DStruct HandleDialog(CommandStep step, Point3D pointToOffset, IGraphicalView view, ref bool succeeded)
        {
            // If the grid does not hold DistanceProperties, succeeded stays false and the origin
            // (0,0,0) is returned.
            succeeded = false;
            PointF ret = new PointF();
            DistanceProperties distanceProperties = step.ModalGridStyle.Properties as DistanceProperties;
            if (distanceProperties != null)
            {
                float distance = distanceProperties.Dist.Value;
                FPoint pt2 = pointToOffset.Point2D();
                // The point is first dropped onto the line. A perpendicular through that foot is
                // then shifted parallel by the distance and intersected with the line, giving a
                // point on the line. For example, with the line as the x-axis, point (3,5) and
                // distance 2, the foot is (3,0) and the result lies 2 units from it along the
                // axis.
                pt2 = LineEquation.Project(pt2);
                pt2 = LineEquation.Perpendicular(pt2).ParallelDis(distance).Intersect(LineEquation);
                ret = (PointF)pt2;
                succeeded = true;
            }
            // Z is always 0, so any height in pointToOffset is dropped.
            return new Vector3DStruct(ret.X, ret.Y, 0);
        }
    }
}
