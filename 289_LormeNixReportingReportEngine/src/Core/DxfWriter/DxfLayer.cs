/*
 * Holds one layer table entry and writes it as a LAYER record with name, fixed flags 64, line-type
 * name and colour index. Unlike entity colours, the colour index is written even when it is 0, and
 * DxfDocument may replace the line-type name just before writing.
 */
namespace LormeNix.Reporting.ReportEngine.Core.DxfWriter
{
    internal class DxfLayer : DxfTableEntry
    {
        private const int GC_LAYER_NAME = 2;
        private const int GC_LAYER_FLAGS = 70;
        private const int GC_LAYER_LTYPE = 6;
        private const int GC_LAYER_COLOR_NUMBER = 62;

        internal DxfLayer()
        {
        }

        internal string LineTypeName { get; set; }
        internal int ColourIndex { get; set; }

        internal override string EntryType
        {
            get { return "LAYER"; }
        }

        protected override void DoWrite(DxfFile dxfFile)
        {
            dxfFile.WriteGroupCode(GC_LAYER_NAME, Name);
            dxfFile.WriteGroupCode(GC_LAYER_FLAGS, 64);
            dxfFile.WriteGroupCode(GC_LAYER_LTYPE, LineTypeName);
            dxfFile.WriteGroupCode(GC_LAYER_COLOR_NUMBER, ColourIndex);
        }
    }
}
