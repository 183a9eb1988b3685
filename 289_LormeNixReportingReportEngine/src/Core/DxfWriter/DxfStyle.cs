/*
 * Writes a STYLE table entry. DoWrite emits the name, a constant flags value, TextHeight,
 * WidthFactor, a zero oblique angle, zero text flags and a zero last height. The font and big-font
 * file names follow only when they are non-empty. TextHeight, WidthFactor and both file names are
 * the only values a caller can change.
 */
namespace LormeNix.Reporting.ReportEngine.Core.DxfWriter
{
    /// <summary>
    /// This class represents a DXF font style.
    /// </summary>
    internal class DxfStyle : DxfTableEntry
    {
        // DXF file group codes relevant to this class
        private const int GC_STYLE_NAME = 2;
        private const int GC_STYLE_FLAGS = 70;
        private const int GC_STYLE_HEIGHT = 40;
        private const int GC_STYLE_WIDTH_FACTOR = 41;
        private const int GC_STYLE_OBLIQUE_ANGLE = 50;
        private const int GC_STYLE_TEXT_FLAGS = 71;
        private const int GC_STYLE_LAST_HEIGHT = 42;
        private const int GC_FONT_FILE_NAME = 3;
        private const int GC_BIG_FONT_FILE_NAME = 4;
        
        internal DxfStyle() : base()
        {
        }

        /// <summary>
        /// The text height.
        /// </summary>
        internal double TextHeight { get; set; }

        /// <summary>
        /// The width.
        /// </summary>
        internal double WidthFactor { get; set; }

        /// <summary>
        /// The font file name.
        /// </summary>
        internal string FontFileName { get; set; }

        /// <summary>
        /// The big font file name.
        /// </summary>
        internal string BigFontFileName { get; set; }

        internal override string EntryType => "STYLE";

        #region Protected methods
        protected override void DoWrite(DxfFile dxfFile)
        {
            dxfFile.WriteGroupCode(GC_STYLE_NAME, Name);
            // The same flags value 64 is written for every style, whatever its properties.
            dxfFile.WriteGroupCode(GC_STYLE_FLAGS, 64);
            dxfFile.WriteGroupCode(GC_STYLE_HEIGHT, TextHeight);
            dxfFile.WriteGroupCode(GC_STYLE_WIDTH_FACTOR, WidthFactor);
            dxfFile.WriteGroupCode(GC_STYLE_OBLIQUE_ANGLE, 0.0);
            dxfFile.WriteGroupCode(GC_STYLE_TEXT_FLAGS, 0);
            // Passed as the int literal 0, while code 40 receives TextHeight as a double.
            dxfFile.WriteGroupCode(GC_STYLE_LAST_HEIGHT, 0);
            // A null or empty name omits group code 3 entirely rather than writing an empty value;
            // the same rule applies to code 4 below.
            if (!string.IsNullOrEmpty(FontFileName))
            {
                dxfFile.WriteGroupCode(GC_FONT_FILE_NAME, FontFileName);
            }
            if (!string.IsNullOrEmpty(BigFontFileName))
            {
                dxfFile.WriteGroupCode(GC_BIG_FONT_FILE_NAME, BigFontFileName);
            }
        }
        #endregion
    }
}
