/*
 * Wraps a text stream that emits DXF as alternating lines of group code and value. The SECTION,
 * TABLE, ENDTAB, ENDSEC and EOF markers are built from the same pair writer. Open must be called
 * before any write and Close once writing is done, since every write goes to the one stream
 * created by Open.
 */
using System;
using System.IO;

namespace LormeNix.Reporting.ReportEngine.Core.DxfWriter
{
    internal class DxfFile
    {
        private const int GC_DXF_MARKER = 0;
        private const int GC_DXF_TABLE_NAME = 2;
        private const int GC_DXF_SECTION_NAME = 2;
        private const int GC_DXF_MAX_TABLE_ENTRIES = 70;

        private StreamWriter _streamWriter;

        internal DxfFile()
        {

        }

        /// <summary>
        /// The finaliser closes a writer that was left open.
        /// </summary>
        ~DxfFile()
        {
            if (_streamWriter != null)
            {
                _streamWriter.Close();
                _streamWriter = null;
            }
        }

        /// <summary>
        /// File.CreateText creates or truncates the file and throws on failure; when it returns,
        /// the result is always true.
        /// </summary>
        internal bool Open(string fileName)
        {
            _streamWriter = System.IO.File.CreateText(fileName);
            return true;
        }

        /// <summary>
        /// Flushes and closes; calling it again does nothing because the writer is set to null.
        /// </summary>
        internal bool Close()
        {
            if (_streamWriter != null)
            {
                _streamWriter.Flush();
                _streamWriter.Close();
            }

            _streamWriter = null;

            return true;
        }

        /// <summary>
        /// The entry count is written under code 70, after the TABLE marker and the table name.
        /// </summary>
        internal void WriteTableHeader(string tableName, int maxEntries)
        {
            WriteGroupCode(GC_DXF_MARKER, "TABLE");
            WriteGroupCode(GC_DXF_TABLE_NAME, tableName);
            WriteGroupCode(GC_DXF_MAX_TABLE_ENTRIES, maxEntries);
        }

        internal void WriteTableFooter()
        {
            WriteGroupCode(GC_DXF_MARKER, "ENDTAB");
        }

        internal void WriteSectionHeader(string sectionName)
        {
            WriteGroupCode(GC_DXF_MARKER, "SECTION");
            WriteGroupCode(GC_DXF_SECTION_NAME, sectionName);
        }

        internal void WriteSectionFooter()
        {
            WriteGroupCode(GC_DXF_MARKER, "ENDSEC");
        }

        internal void WriteEOF()
        {
            WriteGroupCode(GC_DXF_MARKER, "EOF");
        }

        internal void WriteGroupCode(int code, int value)
        {
            WriteCode(code);

            _streamWriter.WriteLine(value);
        }

        /// <summary>
        /// Magnitudes below 0.00001 are written as 0, so −0.000001 becomes "0".
        /// </summary>
        internal void WriteGroupCode(int code, double value)
        {
            WriteCode(code);

            if (Math.Abs(value) < 0.00001)
            {
                value = 0.0;
            }

            // The value is written with invariant culture formatting.
            _streamWriter.WriteLine(value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        internal void WriteGroupCode(int code, string value)
        {
            WriteCode(code);

            _streamWriter.WriteLine(value);
        }

        /// <summary>
        /// Codes are right-aligned in three characters: 8 becomes "  8" and 0 becomes "  0".
        /// </summary>
        private void WriteCode(int code)
        {
            _streamWriter.WriteLine(string.Format("{0,3}", code));
        }
    }
}
