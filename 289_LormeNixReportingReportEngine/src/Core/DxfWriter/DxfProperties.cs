/*
 * Holds drawing settings for the DXF writer and answers style, line type and layer lookups with
 * fixed results. Every style request gets a new DxfStyle with the requested name, zero height, the
 * default width ratio and empty font file names. Line type and layer lookups always return false
 * with a null result. The four settable properties start from the constructor's values.
 */
using System;

namespace LormeNix.Reporting.ReportEngine.Core.DxfWriter
{
    /// <summary>
    /// This class represents drawing properties.
    /// </summary>
    internal class DxfProperties
    {
        /// <summary>
        /// 0.6f is a float literal widened to double, so the stored value is the float nearest 0.6,
        /// about 0.60000002384, not exactly 0.6.
        /// </summary>
        internal const double DEFAULT_WIDTH_RATIO = 0.6f;

        // currently there are no methods to edit or create, so no need for an IDisposable interface, etc

        /// <summary>
        /// Constructor function.
        /// </summary>
        internal DxfProperties()
        {
            LineTypeScale = 1.0;
            TextHeightMargin = 0.0;
            TextWidthMargin = 0.0;
            EllipseHandling = DxfEllipseHandling.AsEllipse;
        }

        /// <summary>
        /// Always reports success; fileName is not used.
        /// </summary>
        internal bool Open(string fileName)
        {
            return true;
        }

        /// <summary>
        /// Returns the style definition.
        /// </summary>
        /// <param name="styleID"></param>
        /// <param name="style"></param>
        /// <returns></returns>
        internal bool GetStyleDefinition(string styleID, out DxfStyle style)
        {
            // A new instance per call, so a caller can change the returned style without affecting
            // later lookups.
            style = new DxfStyle();

            style.Name = styleID;
            style.TextHeight = 0.0;
            style.WidthFactor = DEFAULT_WIDTH_RATIO;
            // Empty names are skipped by DxfStyle.DoWrite, so styles built here carry neither font
            // group code.
            string FontFileName = "";
            style.FontFileName = FontFileName;
            string BigFontFileName = "";
            style.BigFontFileName = BigFontFileName;

            return true;
        }

        internal double GetLineThicknessForLayer(string layerId)
        {
            string XPath = "LAYER" + @"\" + layerId;
            return 0.0;
        }

        internal bool GetLTypeDefinition(string lineTypeId, out DxfLType lineType)
        {
            // Callers must check the false return before using the null out value.
            lineType = null;
            return false;
        }

        internal bool GetLayerDefinition(string strLayerID, out DxfLayer layer)
        {
            layer = null;
            return false;
        }

        internal double LineTypeScale { get; set; }
        internal double TextHeightMargin { get; set; }
        internal double TextWidthMargin { get; set; }
        internal DxfEllipseHandling EllipseHandling { get; set; }

        private void ReadGeneralParameters()
        {
        }

        private bool ReadLinePattern(string section, out DxfLType lineType)
        {
            // Passes straight through, so it returns the same false and null.
            return ReadPatternElements(section, out lineType);
        }

        private bool ReadPatternElements(string section, out DxfLType lineType)
        {
            lineType = null;
            return false;
        }
    }
}
