// What a truss report tells the truss it asks to draw (part 186's truss display sets it before the
// drawing and reads the visibility checker back when it shifts primitives apart).
namespace Daldaren.Shared.DrawingPrimitives
{
    /// <summary>
    /// The truss report's drawing settings: how member labels stand, the font and the height-to-width
    /// ratio of the output, where the top and bottom chord dimension lines stand, and which switches
    /// the report shows.
    /// </summary>
    public class TrussReportDrawingInfo
    {
        public bool ShowMemberLabelParallelWithMember { get; set; }

        /// <summary>The output area's height over its width (400 by 800 gives 0.5); 0 when not set.</summary>
        public float ReportingHeightRatio { get; set; }

        public OptiFont ReportingFont { get; set; }

        /// <summary>The height of the top chord dimension line, in internal units.</summary>
        public float TCDimensionLineHeight { get; set; }

        /// <summary>The height of the bottom chord dimension line (below zero), in internal units.</summary>
        public float BCDimensionLineHeight { get; set; }

        public VisibilityChecker VisibilityChecker { get; set; }
    }

    public partial class TrussReportDrawingBufferArgs
    {
        public TrussReportDrawingInfo TrussInfo { get; } = new TrussReportDrawingInfo();
    }
}
