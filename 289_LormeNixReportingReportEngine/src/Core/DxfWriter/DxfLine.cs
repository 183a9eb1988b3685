/*
 * Writes a LINE entity after the shared header: thickness (39), start point (10, 20) and end point
 * (11, 21). All three values are copied from the document at AddLine time, and ellipse
 * approximations also arrive here as many short lines.
 */
using System.Windows;

namespace LormeNix.Reporting.ReportEngine.Core.DxfWriter
{
    internal class DxfLine : DxfEntity
    {
        private const int GC_LINE_THICKNESS = 39;
        private const int GC_LINE_START_PT_X = 10;
        private const int GC_LINE_START_PT_Y = 20;
        private const int GC_LINE_END_PT_X = 11;
        private const int GC_LINE_END_PT_Y = 21;

        internal DxfLine()
        {
        }

        internal Point StartPoint { get; set; }
        internal Point EndPoint { get; set; }
        internal double Thickness { get; set; }

        internal override string EntityType
        {
            get { return "LINE"; }
        }

        protected override void DoWrite(DxfFile dxfFile)
        {
            dxfFile.WriteGroupCode(GC_LINE_THICKNESS, Thickness);
            dxfFile.WriteGroupCode(GC_LINE_START_PT_X, StartPoint.X);
            dxfFile.WriteGroupCode(GC_LINE_START_PT_Y, StartPoint.Y);
            dxfFile.WriteGroupCode(GC_LINE_END_PT_X, EndPoint.X);
            dxfFile.WriteGroupCode(GC_LINE_END_PT_Y, EndPoint.Y);
        }
    }
}
