/*
 * Serialises one circle entity as DXF group-code pairs; the base class writes the shared entity
 * header before DoWrite adds the circle's own pairs.
 */
using System.Windows;

namespace LormeNix.Reporting.ReportEngine.Core.DxfWriter
{
    internal class DxfCircle : DxfEntity
    {
        private const int GC_CIRCLE_CENTER_X = 10;
        private const int GC_CIRCLE_CENTER_Y = 20;
        private const int GC_CIRCLE_THICKNESS = 39;
        private const int GC_CIRCLE_RADIUS = 40;
        internal DxfCircle()
        {
        }

        internal Point Centre { get; set; }
        internal double Radius { get; set; }
        internal double Thickness { get; set; }

        internal override string EntityType
        {
            get { return "CIRCLE"; }
        }

        /// <summary>
        /// Thickness (39) goes first, then centre X (10), centre Y (20) and radius (40); the
        /// thickness was copied from the document's line thickness when the circle was added.
        /// </summary>
        protected override void DoWrite(DxfFile dxfFile)
        {
            dxfFile.WriteGroupCode(GC_CIRCLE_THICKNESS, Thickness);
            dxfFile.WriteGroupCode(GC_CIRCLE_CENTER_X, Centre.X);
            dxfFile.WriteGroupCode(GC_CIRCLE_CENTER_Y, Centre.Y);
            dxfFile.WriteGroupCode(GC_CIRCLE_RADIUS, Radius);
        }
    }
}
