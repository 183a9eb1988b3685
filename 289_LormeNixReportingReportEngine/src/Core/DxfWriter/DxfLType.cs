/*
 * Holds one line-type table entry and writes it as an LTYPE record: name, description, flags,
 * alignment, element count, each element length and finally the total pattern length. Following
 * the DXF convention, positive elements are dashes, negative ones are gaps and 0 is a dot.
 */
using System.Collections.Generic;

namespace LormeNix.Reporting.ReportEngine.Core.DxfWriter
{
    internal class DxfLType : DxfTableEntry
    {
        private const int GC_LTYPE_NAME = 2;
        private const int GC_LTYPE_FLAGS = 70;
        private const int GC_LTYPE_DESCRIPTION = 3;
        private const int GC_LTYPE_ALIGNMENT = 72;
        private const int GC_LTYPE_NUM_PATTERN_ELEMENTS = 73;
        private const int GC_LTYPE_PATTERN_LENGTH = 40;
        private const int GC_LTYPE_PATTERN_ENTRY = 49;

        /// <summary>
        /// Element lengths are kept in the order they were added, which is the order they are
        /// written.
        /// </summary>
        private List<double> _elementLengths;

        internal DxfLType()
        {
            _elementLengths = new List<double>();
        }

        internal string LineDescription { get; set; }
        internal double PatternLength { get; set; }
        internal bool IsPatternDefined { get; set; }

        internal void AddElement(double elementLength)
        {
            _elementLengths.Add(elementLength);
        }

        internal override string EntryType
        {
            get { return "LTYPE"; }
        }

        /// <summary>
        /// Flags 64 and alignment 65 are fixed values. The count under 73 always matches the number
        /// of 49 entries that follow. IsPatternDefined is not read here.
        /// </summary>
        protected override void DoWrite(DxfFile dxfFile)
        {
            dxfFile.WriteGroupCode(GC_LTYPE_NAME, Name);
            dxfFile.WriteGroupCode(GC_LTYPE_DESCRIPTION, LineDescription);
            dxfFile.WriteGroupCode(GC_LTYPE_FLAGS, 64);
            dxfFile.WriteGroupCode(GC_LTYPE_ALIGNMENT, 65);

            var numElements = _elementLengths.Count;
            dxfFile.WriteGroupCode(GC_LTYPE_NUM_PATTERN_ELEMENTS, numElements);

            for (int iIndex = 0; iIndex < numElements; iIndex++)
            {
                dxfFile.WriteGroupCode(GC_LTYPE_PATTERN_ENTRY, _elementLengths[iIndex]);
            }

            dxfFile.WriteGroupCode(GC_LTYPE_PATTERN_LENGTH, PatternLength);
        }
    }
}
