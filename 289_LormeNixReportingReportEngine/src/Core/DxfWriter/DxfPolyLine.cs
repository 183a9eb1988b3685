/*
 * Writes only the POLYLINE header; the vertices and the closing SEQEND are separate entities that
 * DxfDocument adds right after it. Code 66 set to 1 marks that vertices follow, and the 10/20
 * point is written as integer zeros. Flag 70 is 128, with bit 1 added to close the shape (129).
 */
namespace LormeNix.Reporting.ReportEngine.Core.DxfWriter
{
    internal class DxfPolyLine : DxfEntity
    {
        private const int GC_POLYLINE_DUMMY_X = 10;
        private const int GC_POLYLINE_DUMMY_Y = 20;
        private const int GC_POLYLINE_THICKNESS = 39;
        private const int GC_POLYLINE_FLAG = 70;
        private const int GC_POLYLINE_ENTITIES_FOLLOW = 66;

        internal DxfPolyLine()
        {
        }

        internal bool IsOpen { get; set; }
        internal double Thickness { get; set; }

        internal override string EntityType
        {
            get { return "POLYLINE"; }
        }

        protected override void DoWrite(DxfFile dxfFile)
        {
            dxfFile.WriteGroupCode(GC_POLYLINE_ENTITIES_FOLLOW, 1);
            dxfFile.WriteGroupCode(GC_POLYLINE_DUMMY_X, 0);
            dxfFile.WriteGroupCode(GC_POLYLINE_DUMMY_Y, 0);
            dxfFile.WriteGroupCode(GC_POLYLINE_THICKNESS, Thickness);

            dxfFile.WriteGroupCode(GC_POLYLINE_FLAG, IsOpen ? 128 : (128 | 1));
        }
    }
}
