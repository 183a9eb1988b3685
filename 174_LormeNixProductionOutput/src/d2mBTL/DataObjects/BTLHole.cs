/*
 * Describes a hole or obstruction that is cut into a member for BTL output. The first constructor
 * copies shape, size, radius and centre from an obstruction record. For laminated beam assemblies
 * it remaps width and height. It also picks a centre line through ObstructionUtils depending on
 * whether the hole is a lifting point. BuildObstructionHole intersects that centre line with the
 * member polygon and returns one copy for each intersected segment. Each copy carries its own
 * distances, angle, intersect width and extra depths, so the template hole is never changed.
 */
using LormeNix.Production.Output.BTL;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.Geometry;
using System;
using System.Collections.Generic;

using HelperTolerance = LormeNix.ProductionShared.Geometry.Tolerance;

namespace LormeNix.Production.Output.d2mBTL.DataObjects
{
    public class BTLHole
    {
        /// <summary>
        /// Side number passed to GetRelativeDistanceWithSide when measuring each hole's distance
        /// from the edge.
        /// </summary>
        public const int DefaultObstructionSide = 4;
        public const double LapJointObstructionAngle = 90.0;
        public const double DrillHoleObstructionAngle = 0.0;
        public const double HalfPI = Math.PI / 2;

        public BTLHole(IOutputAssemblyObstructionRecord obstructionRecord, OutputAssemblyType assemblyType, IOutputMemberRecord memberRecord)
        {
            Shape = obstructionRecord.Shape;

            // In laminated beam assemblies, J-and-D heads and all other types except drills use
            // thickness as width and width as height. Drills use height as width and thickness as
            // height. Other assemblies take width and height unchanged.
            if (assemblyType == OutputAssemblyType.LaminatedBeamAssembly)
            {
                if (obstructionRecord.ObstructionType == ObstructionType.JAndDHead)
                {
                    ShapeWidth = obstructionRecord.ShapeThickness;
                    ShapeHeight = obstructionRecord.ShapeWidth;
                }
                else if (obstructionRecord.ObstructionType == ObstructionType.Drill)
                {
                    ShapeWidth = obstructionRecord.ShapeHeight;
                    ShapeHeight = obstructionRecord.ShapeThickness;
                }
                else
                {
                    ShapeWidth = obstructionRecord.ShapeThickness;
                    ShapeHeight = obstructionRecord.ShapeWidth;
                }
            }
            else
            {
                ShapeWidth = obstructionRecord.ShapeWidth;
                ShapeHeight = obstructionRecord.ShapeHeight;
            }

            Radius = obstructionRecord.Radius;
            // True when the assembly angle is not a whole multiple of π/2. For example, 0 and π/2
            // give false and π/6 gives true. The check compares against the distance tolerance.
            IsAngled = NumericComparisonHelper.IsNotZero(obstructionRecord.AssemblyPositionAngle % HalfPI, (double)HelperTolerance.Distance);
            CenterPoint = obstructionRecord.CenterPoint;
            IsLiftingPoint = obstructionRecord.IsLiftingPoint;

            if (IsLiftingPoint)
            {
                CenterLineSeg = ObstructionUtils.GetLiftingPointCenterLineSeg(obstructionRecord, assemblyType, memberRecord);
            }
            else
            {
                CenterLineSeg = ObstructionUtils.GetObstructionCenterLineSeg(obstructionRecord, assemblyType);
            }
        }

        /// <summary>
        /// Copies the shape data, centre point and centre line, but not IsAngled, ShapeThickness or
        /// any per-segment values. BuildObstructionHole sets IsAngled again right after copying.
        /// </summary>
        public BTLHole(BTLHole btlHole)
        {
            Shape = btlHole.Shape;
            ShapeWidth = btlHole.ShapeWidth;
            ShapeHeight = btlHole.ShapeHeight;
            Radius = btlHole.Radius;
            CenterPoint = btlHole.CenterPoint;
            CenterLineSeg = btlHole.CenterLineSeg;
            IsLiftingPoint = btlHole.IsLiftingPoint;
        }

        #region Properties

        public ObstructionShape Shape
        {
            get;
            set;
        }

        public double ShapeWidth
        {
            get;
            set;
        }

        public double ShapeHeight
        {
            get;
            set;
        }

        public double ShapeThickness
        {
            get;
            set;
        }

        public double Radius
        {
            get;
            set;
        }

        public double Diameter
        {
            get { return Radius * 2; }
        }

        public bool IsAngled
        {
            get;
            set;
        }

        public Point3 CenterPoint
        {
            get;
            set;
        }

        public LineSeg CenterLineSeg
        {
            get;
            set;
        }

        public bool IsLiftingPoint
        {
            get;
            set;
        }

        public double DistanceFromEdge
        {
            get;
            set;
        }

        public double DistanceFromRefEdge
        {
            get;
            set;
        }

        public double Angle
        {
            get;
            set;
        }

        public double AngleBetweenSide
        {
            get;
            set;
        }

        public double IntersectWidth
        {
            get;
            set;
        }

        public double Depth
        {
            get;
            set;
        }

        public double ExtraBiggerDepth
        {
            get;
            set;
        }

        public double ExtraSmallerDepth
        {
            get;
            set;
        }

        #endregion Properties

        #region Methods

        public List<BTLHole> BuildObstructionHole(IOutputMemberRecord memberRecord, OutputAssemblyType assemblyType, BTLHelpers helper, double parentThickness = 0)
        {
            PolygonN polygon = MemberUtils.GetMemberPolygon(memberRecord, true);

            List<LineSeg> intersectedLinesSeg = polygon.GetIntersectLineSegments(CenterLineSeg);

            // A centre line that misses the polygon yields an empty list rather than null.
            if (intersectedLinesSeg.Count == 0)
            {
                return new List<BTLHole>();
            }

            List<BTLHole> retList = new List<BTLHole>();

            foreach (LineSeg lineSeg in intersectedLinesSeg)
            {
                BTLHole btlHole = new BTLHole(this);
                btlHole.IsAngled = IsAngled;

                // The gap between parentThickness and the centre's Z; with the default of 0 it is
                // just |Z|.
                btlHole.DistanceFromRefEdge = Math.Abs(parentThickness - (CenterPoint.Z));

                LineSeg objectEdge;
                // The helper measures from the segment to the member edge on side 4 and also
                // returns that edge through objectEdge.
                double distance = helper.GetRelativeDistanceWithSide(polygon, lineSeg, assemblyType, DefaultObstructionSide, out objectEdge, memberRecord.AssemblyPositionAngle);

                // Angle of the segment to the horizontal. A negative value is shifted by π, so
                // −π/4 becomes 3π/4.
                double memberLength = lineSeg.FindAngleToHorizontal();

                if (NumericComparisonHelper.IsLessThan(memberLength, 0.0, (double)HelperTolerance.Angle))
                {
                    memberLength += Math.PI;
                }

                // Measured relative to the assembly angle and normalised by the helper. Its degree
                // form is stored as AngleBetweenSide.
                double validAngle = helper.GetObstructionValidAngle(memberLength - memberRecord.AssemblyPositionAngle, true);

                btlHole.AngleBetweenSide = RadianAngle.FromDouble(validAngle).InDegrees.Value;

                double sinValue;
                // Since sin(π − a) = sin(a), this branch changes only the argument, not the sine.
                // Example: 2π/3 becomes π/3, sine ≈ 0.866, so width 30 gives IntersectWidth ≈
                // 34.6. At 0 or π the sine is zero and the width becomes infinite.
                if (NumericComparisonHelper.IsGreaterThanOrEqual(validAngle, HalfPI, (double)HelperTolerance.Angle))
                {
                    sinValue = Math.PI - validAngle;
                }
                else
                {
                    sinValue = validAngle;
                }

                btlHole.IntersectWidth = ShapeWidth / Math.Sin(sinValue);
                btlHole.DistanceFromEdge = distance;
                // Depth is the member width from the helper, whatever the hole's own size.
                btlHole.Depth = helper.GetMemberWidth(memberRecord);

                // Only one extra depth is set for each hole. At 2π/3 with width 30,
                // ExtraBiggerDepth = sin(π/6) · 30 = 15. At or below π/2, ExtraSmallerDepth =
                // sin(π/2 − a) · 30, which is 30 at angle 0 and 0 at exactly π/2.
                if (NumericComparisonHelper.IsGreaterThan(validAngle, HalfPI, (double)HelperTolerance.Angle))
                {
                    btlHole.ExtraBiggerDepth = Math.Sin(validAngle - HalfPI) * ShapeWidth;
                }
                else
                {
                    btlHole.ExtraSmallerDepth = Math.Sin(HalfPI - validAngle) * ShapeWidth;
                }

                retList.Add(btlHole);
            }

            return retList;
        }
        #endregion Methods
    }
}
