/*
 * Stores the corner points of a SOLID entity and writes them as the group code pairs 10/20/30
 * through 13/23/33. Points are System.Windows.Point values set through AddPoints. DoWrite emits X
 * and Y for each point and always writes 0.0 for Z, so the shape lies in the XY plane.
 */
using System.Windows;

namespace LormeNix.Reporting.ReportEngine.Core.DxfWriter
{
    /// <summary>
    ///Represents a DXF solid shape
    /// </summary>
    internal class DxfSolid : DxfEntity
    {
        // DXF file group codes relevant to this class
        private const int GC_SOLID_FIRST_POINT_X = 10;
        private const int GC_SOLID_FIRST_POINT_Y = 20;
        private const int GC_SOLID_FIRST_POINT_Z = 30;
        private const int GC_SOLID_SECOND_POINT_X = 11;
        private const int GC_SOLID_SECOND_POINT_Y = 21;
        private const int GC_SOLID_SECOND_POINT_Z = 31;
        private const int GC_SOLID_THIRD_POINT_X = 12;
        private const int GC_SOLID_THIRD_POINT_Y = 22;
        private const int GC_SOLID_THIRD_POINT_Z = 32;
        private const int GC_SOLID_FOURTH_POINT_X = 13;
        private const int GC_SOLID_FOURTH_POINT_Y = 23;
        private const int GC_SOLID_FOURTH_POINT_Z = 33;

        /// <summary>
        /// All four points start at the origin, so writing without AddPoints produces a solid
        /// collapsed to (0,0).
        /// </summary>
        private Point _firstPoint;
        private Point _secondPoint;
        private Point _thirdPoint;
        private Point _fourthPoint;

        internal DxfSolid() : base()
        {
            _firstPoint = new Point(0,0);
            _secondPoint = new Point(0, 0); 
            _thirdPoint = new Point(0, 0); 
            _fourthPoint = new Point(0, 0);
        }

        internal void AddPoints(Point[] points)
        {
            // Fewer than three points leaves the stored points unchanged, and a null array throws
            // when Length is read.
            if (points.Length >= 3)
            {
                this._firstPoint = points[0];
                this._secondPoint = points[1];
                this._thirdPoint = points[2];

                // With exactly three points the fourth repeats the third: {(0,0),(1,0),(0,1)}
                // stores (0,1) twice. Entries beyond the fourth are ignored.
                if (points.Length > 3)
                    this._fourthPoint = points[3];
                else
                    this._fourthPoint = points[2];
            }
        }

        internal override string EntityType => "SOLID";

        protected override void DoWrite(DxfFile dxfFile)
        {
            // Points are written first to fourth, with each point's X, Y and Z codes kept
            // together.
            dxfFile.WriteGroupCode(GC_SOLID_FIRST_POINT_X, this._firstPoint.X);
            dxfFile.WriteGroupCode(GC_SOLID_FIRST_POINT_Y, this._firstPoint.Y);
            dxfFile.WriteGroupCode(GC_SOLID_FIRST_POINT_Z, 0.0);

            dxfFile.WriteGroupCode(GC_SOLID_SECOND_POINT_X, this._secondPoint.X);
            dxfFile.WriteGroupCode(GC_SOLID_SECOND_POINT_Y, this._secondPoint.Y);
            dxfFile.WriteGroupCode(GC_SOLID_SECOND_POINT_Z, 0.0);

            dxfFile.WriteGroupCode(GC_SOLID_THIRD_POINT_X, this._thirdPoint.X);
            dxfFile.WriteGroupCode(GC_SOLID_THIRD_POINT_Y, this._thirdPoint.Y);
            dxfFile.WriteGroupCode(GC_SOLID_THIRD_POINT_Z, 0.0);

            dxfFile.WriteGroupCode(GC_SOLID_FOURTH_POINT_X, this._fourthPoint.X);
            dxfFile.WriteGroupCode(GC_SOLID_FOURTH_POINT_Y, this._fourthPoint.Y);
            dxfFile.WriteGroupCode(GC_SOLID_FOURTH_POINT_Z, 0.0);
        }
    }
}
