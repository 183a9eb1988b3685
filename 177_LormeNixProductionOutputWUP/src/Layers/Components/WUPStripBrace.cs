/*
 * Writes a strip brace as a two-point routing path with tool 400: a "PSG" header, then one point
 * record for each end of the member's reference segment. The segment is found from the member
 * polygon at the angle of its longest side and is oriented so its start has the lower Y.
 */
namespace LormeNix.Production.Output.WUP.Layers.Components
{
    using LormeNix.ProductionShared.DriverControlInterfaces.Common;
    using LormeNix.ProductionShared.Geometry;

    public class WUPStripBrace
    {
        private FPoint _startPoint;
        private FPoint _endPoint;
        private double _depth;
        private double _zPosition;
        private int _toolID;

        public WUPStripBrace(IOutputMemberRecord memberRecord, double parentMaxZ)
        {
            PolygonN memberPolygon = ProductionShared.CommonUtilities.MemberUtils.GetMemberPolygon(memberRecord, true);
            LineSeg longestSide = memberPolygon.Side(memberPolygon.iIndexStartOfLongestSide());
            LineSeg refSegment = ProductionShared.CommonUtilities.CommonUtils.GetRefSegment(memberPolygon, longestSide.FindAngleToHorizontal());
            // Ends are swapped only when the start Y exceeds the end Y beyond tolerance, so nearly
            // equal Ys keep their order.
            if (NumericComparisonHelper.IsGreaterThan(refSegment.StartPoint.Y, refSegment.EndPoint.Y, Tolerance.Distance))
            {
                refSegment.SwapEnds();
            }

            this._startPoint = refSegment.StartPoint;
            this._endPoint = refSegment.EndPoint;
            this._depth = memberRecord.Thickness;
            // Z is measured from the parent's maximum Z, so a brace whose minimum Z equals the
            // parent top gets 0.
            this._zPosition = ProductionShared.CommonUtilities.MemberUtils.GetMemberMinZ(memberRecord) - parentMaxZ;
            this._toolID = 400;
        }

        public void Write(Utilities.WUPWriter writer)
        {
            // The header carries 2, and exactly two point records follow with the same depth, tool
            // and Z.
            writer.WriteLine("PSG             2;");
            writer.WritePP(this._startPoint, this._depth, this._toolID, this._zPosition);
            writer.WritePP(this._endPoint, this._depth, this._toolID, this._zPosition);
        }

        public void TranslateX(double xAmount)
        {
            this._startPoint = _startPoint.Translation((float)xAmount, 0);
            this._endPoint = _endPoint.Translation((float)xAmount, 0);
        }
    }
}
