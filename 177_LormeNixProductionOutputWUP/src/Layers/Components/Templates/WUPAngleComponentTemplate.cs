/*
 * Writes an angled member as a component record that lists every vertex of its outline rather than
 * a single minimum corner. The outline comes from the member polygon after
 * MakeClockwiseOrAntiClockwise(true). Relief can shorten the outline along its longest side. Once
 * SetPolygonReorderingRequired has been called, Write rotates the vertex list so the side holding
 * the reference segment's start point comes first. Translations move the outline and the reference
 * point along with the inherited bounds.
 */
namespace LormeNix.Production.Output.WUP.Layers.Components.Templates
{
    using System;
    using System.Linq;
    using LormeNix.ProductionShared.DriverControlInterfaces.Common;
    using LormeNix.ProductionShared.Geometry;
    using Utilities;
    using ProductionShared.CommonUtilities;

    public class WUPAngleComponentTemplate : WUPComponentTemplate
    {
        private PolygonN _componentPolygon;
        private FPoint _referenceStartPoint;
        private bool _polygonReorderingRequired;

        public WUPAngleComponentTemplate(IOutputMemberRecord memberRecord, int materialIndex, bool isFloorMember, LineSeg refSeg)
            : base(memberRecord, materialIndex, isFloorMember)
        {
            _componentPolygon = MemberUtils.GetMemberPolygon(memberRecord, true);
            _componentPolygon.MakeClockwiseOrAntiClockwise(true);
            // With no reference segment the start point stays null, and ReorderPolygonPoints then
            // leaves the points unchanged.
            _referenceStartPoint = refSeg?.StartPoint;
        }

        public override void Write(WUPWriter writer)
        {
            writer.Write(Marker.PadRight(10));
            writer.Write(writer.GetOutputRoundedValue(Length, 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(Width, 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(Height, 9) + ",");

            FPoint[] pointsToUse = _componentPolygon.Points;

            if (_polygonReorderingRequired)
            {
                pointsToUse = ReorderPolygonPoints(pointsToUse, _referenceStartPoint);
            }

            foreach (FPoint point in pointsToUse)
            {
                writer.Write(writer.GetOutputRoundedValue(point.X, 9) + ",");
                writer.Write(writer.GetOutputRoundedValue(point.Y, 9) + ",");
            }

            // The tail matches the base record: the index padded to 9, the name behind exactly 11
            // leading spaces, then the start position and a semicolon.
            writer.Write(Index.ToString().PadLeft(9) + ",");
            writer.Write(MemberName.PadLeft(11 + MemberName.Length) + ",");
            writer.Write(writer.GetOutputRoundedValue(StartPosition, 9) + ";");

            writer.WriteLine("");
        }

        public override void TranslateX(double xAmount)
        {
            base.TranslateX(xAmount);
            this._componentPolygon = this._componentPolygon.Translation((float)xAmount, 0);
            this._referenceStartPoint = this._referenceStartPoint?.Translation((float)xAmount, 0);
        }

        public override void Translate(double xAmount, double yAmount, double zAmount)
        {
            base.Translate(xAmount, yAmount, zAmount);
            this._componentPolygon = this._componentPolygon.Translation((float)xAmount, (float)yAmount);
            this._referenceStartPoint = this._referenceStartPoint?.Translation((float)xAmount, (float)yAmount);
        }

        /// <summary>
        /// The base constructor calls this override before this class's constructor body runs, so
        /// it may use only its argument and no field of this class. It returns "BT4" for four
        /// points and "BT6" for any other count.
        /// </summary>
        protected override string GetMarker(IOutputMemberRecord memberRecord)
        {
            string marker = "BT6";
            int sidesCount = memberRecord.Points.Count();

            if (sidesCount == 4)
            {
                marker = "BT4";
            }

            return marker;
        }

        /// <summary>
        /// Length drops by the whole relief amount, while the longest side is pulled in by half
        /// that amount at each end, so the outline shrinks symmetrically; vertex count and order
        /// are kept.
        /// </summary>
        public void Relief(double reliefAmount)
        {
            double forRelief = reliefAmount / 2;
            this.Length = this.Length - reliefAmount;

            LineSeg principalSide = this._componentPolygon.Side(_componentPolygon.iIndexStartOfLongestSide());
            LineSeg reliefSide = principalSide.ExtendStartByLength((float)(-forRelief)).ExtendEndByLength((float)(-forRelief));
            PolygonN reliefPolygon = new PolygonN();

            // Each vertex is projected onto the longest side. For a projection inside it,
            // endDistance equals the distance from the start and startDistance the distance from
            // the end, so a vertex nearer the start takes the first branch. Example: on a
            // 1000-long side, a vertex projecting onto the start gives endDistance 0 and
            // startDistance 1000. The new vertex is the foot from the matching relief-side point
            // onto the line through the vertex parallel to that side.
            for (int vertexIndex = 0; vertexIndex < this._componentPolygon.Points.Length; vertexIndex++)
            {
                FPoint vertex = this._componentPolygon.Points[vertexIndex];
                FPoint pointOnPrincipalSide = principalSide.PerpPoint(vertex);
                float principalSideLength = principalSide.Length();
                float endDistance = principalSideLength - principalSide.EndPoint.Distance(pointOnPrincipalSide);
                float startDistance = principalSideLength - principalSide.StartPoint.Distance(pointOnPrincipalSide);
                bool isFartherFromEnd = NumericComparisonHelper.IsLessThan(endDistance, startDistance, Tolerance.Distance);

                if (isFartherFromEnd)
                {
                    FPoint pointOnReliefSide = reliefSide.FindPointDistFromEnd(endDistance, 0);
                    reliefPolygon.AddPoint(principalSide.ParallelPoint(vertex).PerpPoint(pointOnReliefSide));
                }
                else
                {
                    FPoint pointOnReliefSide = reliefSide.FindPointDistFromEnd(startDistance, 1);
                    reliefPolygon.AddPoint(principalSide.ParallelPoint(vertex).PerpPoint(pointOnReliefSide));
                }
            }

            this._componentPolygon = reliefPolygon;
        }

        public void SetPolygonReorderingRequired()
        {
            this._polygonReorderingRequired = true;
        }

        /// <summary>
        /// Sides are tested in order, with the last point closing back to the first, and the first
        /// side whose line passes through the reference point within tolerance fixes the rotation.
        /// Example: with points p0..p3 and the point on side p2-p3, a left rotation by 2 puts p2
        /// first. A match on side 0, or no match, leaves the order unchanged.
        /// </summary>
        private static FPoint[] ReorderPolygonPoints(FPoint[] polygonPoints, FPoint referenceStartPoint)
        {
            if (referenceStartPoint == null || polygonPoints == null || polygonPoints.Length <= 2)
            {
                return polygonPoints;
            }

            int maxIndex = polygonPoints.Length - 1;
            int pointsRotationsCount = -1;

            for (int polygonIndex = 0; polygonIndex < polygonPoints.Length; polygonIndex++)
            {
                FPoint startPoint = polygonPoints[polygonIndex];
                FPoint endPoint = polygonIndex == maxIndex ? polygonPoints[0] : polygonPoints[polygonIndex + 1];

                LineEq polygonSide = new LineEq(startPoint, endPoint);

                bool isReferenceStartPointOnCurrentSide = polygonSide.IsPointOn(referenceStartPoint, Tolerance.Distance);

                if (isReferenceStartPointOnCurrentSide)
                {
                    pointsRotationsCount = polygonIndex;
                    break;
                }
            }

            if (pointsRotationsCount > 0)
            {
                polygonPoints = polygonPoints.ToList().RotateListLeft(pointsRotationsCount).ToArray();
            }

            return polygonPoints;
        }
    }
}
