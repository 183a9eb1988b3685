/*
 * Holds one pie slice on a laid-out page as a start angle and a sweep angle, on top of the
 * inherited item data. For test output it writes a PieSliceItem element with the common, angle,
 * border, fill and source details. Clone makes a shallow memberwise copy.
 */
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.ReportEngine.Properties;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Windows;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The PageItem to display a Pie slice.
    /// </summary>
    public class PagePie : PageItem, ICloneable
    {
        #region Properties
        private float _startAngle;
        /// <summary>
        /// Start Angle of the pie slice.
        /// </summary>
        public float StartAngle
        {
            get { return _startAngle; }
            set { _startAngle = value; }
        }

        private float _sweepAngle;
        /// <summary>
        /// Sweep Angle of the pie slice.
        /// </summary>
        public float SweepAngle
        {
            get { return _sweepAngle; }
            set { _sweepAngle = value; }
        }
        #endregion

        #region Constructors
        public PagePie()
        {
        }
        #endregion

        public override void WriteTestData(ITestOutputSummaryWriter resultWriter, bool isRootItem)
        {
            using (resultWriter.CreateContainerElement("PieSliceItem"))
            {
                WriteTestDataCommonAttributes(resultWriter);
                // The "0.##" format keeps at most two decimals and drops trailing zeros, so 12.5
                // is written as 12.5 and 90 as 90.
                resultWriter.WriteAttributeOrElement("StartAngle", StartAngle.ToString("0.##"));
                resultWriter.WriteAttributeOrElement("SweepAngle", SweepAngle.ToString("0.##"));
                WriteTestDataBorderAttributes(resultWriter);
                // The fill comes from the style's background color, not from any pie-specific
                // property.
                resultWriter.WriteAttributeOrElement("Fill", Style.ColorToString(SI.BackgroundColor));
                WriteTestDataSource(resultWriter, isRootItem, string.Empty, false);
            }
        }

        #region ICloneable Members

        public Object Clone()
        {
            // MemberwiseClone is shallow, so any reference-typed fields are shared between the
            // original and the clone.
            return MemberwiseClone();
        }
        #endregion
    }
}
