/*
 * Describes a circular routing cut as a centre and a radius. Write emits it between begin and end
 * records inherited from CDTRoutingLine. The static factories build one circle at each corner of
 * an opening hole's bounding box for courtesy cuts, or one circle at a lifting-point obstruction.
 * The spacing offset moves only X, and ShiftY moves only Y.
 */
using System.Collections.Generic;
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using Point3 = LormeNix.ProductionShared.DriverControlInterfaces.Common.Point3;

namespace LormeNix.Production.Output.Sections.CutLines
{
    public class CDTCircleRoutingLine : CDTRoutingLine
    {
        private FPoint _centerPoint;
        private double _radius;

        public CDTCircleRoutingLine(double centerX, double centerY, double radius, CDTValue minZValue, CDTValue maxZValue, 
            CDTValue spacingValue)
            : base(maxZValue, minZValue)
        {
            // A null spacing, or a spacing with a null value, gives no X offset.
            var spacing = spacingValue?.Value ?? 0;
            
            _centerPoint = new FPoint((float)(centerX + spacing), (float)centerY);
            _radius = radius;
        }

        public override void Write(CDTWriter writer)
        {
            WriteROB(writer, _centerPoint);
            WriteRL(writer, _centerPoint, -_radius);
            WriteRL(writer, _centerPoint, 0.0);
            WriteROE(writer);
        }

        /// <summary>
        /// The scheme is not used here; only the centre's Y changes.
        /// </summary>
        public override void ShiftY(double shiftValue, CDTScheme scheme)
        {
            _centerPoint = new FPoint(_centerPoint.X, (float)(_centerPoint.Y + shiftValue));
        }

        public static List<CDTCircleRoutingLine> GetCircleRoutingLineSet(IOutputOpeningHole openingHole, 
            IOutputWallSheetZoneRecord sheetZoneRecord, CDTValue minZValue, CDTValue maxZValue, CDTValue spacingValue)
        {
            // The bounds come from the clockwise hole polygon, before any hold-back adjustment.
            CDTCutLine.GetIOutputOpeningHolePolygon(openingHole).CalcBounds(out float left, out float right, out float bottom, out float top);
            float radius = sheetZoneRecord.CourtesyCutDiameter / 2;

            // With bounds left 0, right 100, bottom 0 and top 80, a diameter of 4 and an offset of
            // 2, the radius is 2 and the two X centres are 4 and 96.
            float verticalCenter = left + sheetZoneRecord.CourtesyCutOffset + radius;
            float horizontalCenter = right - sheetZoneRecord.CourtesyCutOffset - radius;

            // With the same numbers, the upper Y is 80 - 2 - 4 = 74, while the lower Y below is 0
            // + 2 = 2, with no radius added.
            float firstLineHorStart = top - sheetZoneRecord.CourtesyCutOffset - sheetZoneRecord.CourtesyCutDiameter;

            float firstLineVerStart = bottom + sheetZoneRecord.CourtesyCutOffset;

            // The list order is left-low, left-high, right-high, right-low, and all four circles
            // share the same Z values and spacing.
            return new List<CDTCircleRoutingLine>
            {
                new CDTCircleRoutingLine(verticalCenter, firstLineVerStart, radius, minZValue, maxZValue, spacingValue),
                new CDTCircleRoutingLine(verticalCenter, firstLineHorStart, radius, minZValue, maxZValue, spacingValue),
                new CDTCircleRoutingLine(horizontalCenter, firstLineHorStart, radius, minZValue, maxZValue, spacingValue),
                new CDTCircleRoutingLine(horizontalCenter, firstLineVerStart, radius, minZValue, maxZValue, spacingValue)
            };
        }

        public static CDTCircleRoutingLine GetCircleRoutLine(IOutputAssemblyObstructionRecord liftingPointRecord, 
            CDTValue minZValue, CDTValue maxZValue, CDTValue spacingValue = null)
        {
            Point3 centerPoint = liftingPointRecord.CenterPoint;
            // The radius is half the obstruction's shape width. spacingValue defaults to null,
            // which means no X offset.
            float radius = liftingPointRecord.ShapeWidth / 2;
            return new CDTCircleRoutingLine(centerPoint.X, centerPoint.Y, radius, minZValue, maxZValue, spacingValue);
        }
    }
}
