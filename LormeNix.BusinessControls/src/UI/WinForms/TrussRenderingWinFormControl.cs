using System.Windows.Forms;
using System.Windows.Media;
using LormeNix.TrussBase;

namespace LormeNix.BusinessControls.UI.WinForms
{
    /// <summary>
    /// Plain stand-in for the suite's truss drawing control (a renderer, not rebuilt): it keeps the
    /// truss and the drawing settings it is given and shows a blank panel.
    /// </summary>
    public class TrussRenderingWinFormControl : UserControl
    {
        private ITruss truss;

        public ITruss Truss
        {
            get => truss;
            set { truss = value; Invalidate(); }
        }

        public TrussRenderingMethod TrussRenderingMethod { get; set; }

        public Brush BearingFill { get; set; }

        public Brush BearingStroke { get; set; }

        public double BearingOpacity { get; set; }

        public double BearingStrokeThickness { get; set; }

        public Brush MemberFill { get; set; }

        public Brush MemberStroke { get; set; }

        public double MemberOpacity { get; set; }

        public double MemberStrokeThickness { get; set; }

        public Brush PlateFill { get; set; }

        public Brush PlateStroke { get; set; }

        public double PlateOpacity { get; set; }

        public double PlateStrokeThickness { get; set; }
    }
}
