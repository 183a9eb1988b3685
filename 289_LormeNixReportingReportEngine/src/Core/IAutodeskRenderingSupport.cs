/*
 * Declares how a renderer writes report pages out as drawing geometry. A RealDWG session and model
 * database are initialised, loaded, saved and terminated, and pages are bracketed by StartPage and
 * CompletePage. Between those calls it writes text, lines, polylines, filled polygons and WPF
 * drawings. The session and file methods return a bool together with an error message out
 * parameter. AddFont returns a Guid that WriteText takes as its fontId.
 */
using System;
using System.Windows.Media;

using LormeNix.Reporting.ReportEngine.Core.DxfWriter;

namespace LormeNix.Reporting.ReportEngine.Core
{
    public interface IAutodeskRenderingSupport
    {
        bool InitialiseRealDWG(out string errorMessage);
        bool TerminateRealDWG(out string errorMessage);
        bool LoadModelDatabase(string fileName, bool append, out string errorMessage);
        bool SaveModelDatabase(out string errorMessage);

        /// <summary>
        /// Scale factor from points to the output file's units.
        /// </summary>
        double PointsToFileUnitsFactor { get; }
        void StartPage(double pageTop, double pageLeft, double pageWidth, double pageHeight);
        void CompletePage();

        Guid AddFont(string fontFamily, double heightInPoints, double angle, bool isBold, bool isItalic);

        void WriteText(
            double originX,
            double originY,
            string text,
            TextAlignEnum horizontalAlignment,
            VerticalAlignEnum verticalAlignment,
            System.Drawing.Color colour,
            Guid fontId);

        void WriteLine(
            double startX,
            double startY,
            double endX,
            double endY,
            System.Drawing.Color colour,
            double width,
            BorderStyleEnum borderStyle);

        /// <summary>
        /// xArray and yArray hold coordinates paired by index.
        /// </summary>
        void WritePolyline(double[] xArray, double[] yArray, System.Drawing.Color colour,
                           double width, BorderStyleEnum borderStyle, DxfPolylineType polylineType);

        void FillPolygon(double[] xArray, double[] yArray, System.Drawing.Color fillColour1, System.Drawing.Color fillColour2,
                        BackgroundGradientTypeEnum gradientType);

        void WriteWpfDrawing(object drawing, float scaleX, float scaleY, float bottomLeftX, float bottomLeftY);
    }
}
