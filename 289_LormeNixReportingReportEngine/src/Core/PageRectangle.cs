/*
 * Carries a rectangle's corner style and corner offset onto a laid-out page. The offset is kept in
 * both points and WPF units, so output code can use either one. The constructor copies these
 * values from a Rectangle source item, and ResetCornerDetails can later replace them, clamping the
 * offset to the item's size. The protected WriteTestData overload writes the shared element body,
 * and the panel subclasses reuse it by passing their own element name.
 */
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.SystemHelper;
using System;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The PageItem to display a drawn Rectangle.
    /// </summary>
    public class PageRectangle : PageItem, ICloneable
    {
        #region Fields (3)

        private CornerStyle _cornerStyle;
        private double _cornerOffset;
        private float _cornerOffsetPoints;

        #endregion Fields

        #region Constructors (2)

        internal PageRectangle(ReportItem sourceItem)
            :
            base(sourceItem)
        {
            // A source item that is not a Rectangle leaves the corner fields at their defaults:
            // the enum's default value and zero offsets.
            var rectangle = sourceItem as Rectangle;
            if (rectangle == null)
                return;

            _cornerStyle = rectangle.CornerStyle;
            // A missing offset counts as no offset, so both units stay in step at zero.
            if (rectangle.CornerOffset != null)
            {
                _cornerOffsetPoints = rectangle.CornerOffset.Points;
                _cornerOffset = rectangle.CornerOffset.WpfUnits;
            }
            else
            {
                _cornerOffsetPoints = 0f;
                _cornerOffset = 0.0;
            }
        }

        #endregion Constructors

        #region Properties (3)

        /// <summary>
        /// CornerStyle of the Rectangle.
        /// </summary>
        public CornerStyle CornerStyle
        {
            get { return _cornerStyle; }
        }

        /// <summary>
        /// In WPF Default Units.
        /// </summary>
        public double CornerOffset
        {
            get { return _cornerOffset; }
        }

        /// <summary>
        /// In Points.
        /// </summary>
        public float CornerOffsetPoints
        {
            get { return _cornerOffsetPoints; }
        }

        #endregion Properties

        #region Methods (2)

        /// <summary>
        /// Set the 'corner style/offset' details, usually by a 'rule'.
        /// </summary>
        /// <param name="cornerStyle"></param>
        /// <param name="cornerOffsetPoints"></param>
        public void ResetCornerDetails(CornerStyle cornerStyle, float cornerOffsetPoints)
        {
            _cornerStyle = cornerStyle;
            _cornerOffsetPoints = cornerOffsetPoints;
            // The offset is capped at half the smaller side, and the WPF-unit value is then
            // derived from the capped points. For example, W=40 and H=20 give a radius of 10, so a
            // requested 15 points becomes 10.
            var radius = Math.Min(H, W) / 2;
            _cornerOffsetPoints = Math.Min(radius, _cornerOffsetPoints);
            _cornerOffset = Core.RSize.ConvertDouble(_cornerOffsetPoints, Core.RSizeUnit.Points, Core.RSizeUnit.WpfUnits);
        }

        public override void WriteTestData(ITestOutputSummaryWriter resultWriter, bool isRootItem)
		{
             WriteTestData(resultWriter, isRootItem, "RectangleItem");
		}

        protected void WriteTestData(ITestOutputSummaryWriter resultWriter, bool isRootItem, string elementName)
        {
            using (resultWriter.CreateContainerElement(elementName))
            {
                WriteTestDataCommonAttributes(resultWriter);
                // Corner details are written only for non-Regular styles, so a regular rectangle
                // produces no CornerStyle element.
                if (this.CornerStyle != CornerStyle.Regular)
                {
                    using (resultWriter.CreateContainerElement("CornerStyle"))
                    {
                        resultWriter.WriteAttributeOrElement("Type", this.CornerStyle.ToString());
                        resultWriter.WriteAttributeOrElement("CornerOffset", resultWriter.PointsToString(this.CornerOffsetPoints));
                    }
                }
                SI.WriteTestData(resultWriter, isRootItem, false);
                WriteTestDataSource(resultWriter, isRootItem, string.Empty, false);
            }
        }

        #endregion Methods

        #region ICloneable Members

        public Object Clone()
        {
            // The copy is shallow, so the clone shares any reference-typed fields.
            return MemberwiseClone();
        }
        #endregion
    }
}
