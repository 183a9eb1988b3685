/*
 * Places a table row editor directly left of its canvas position by setting OffsetLeft to minus
 * its own measured width, so a row 30 wide gets -30.
 */
using System.Windows;

namespace LormeNix.Reporting.View.Designer
{
    public partial class TableRowEditor : VisualItemControl
    {
        public TableRowEditor()
        {
            InitializeComponent();
        }

        protected override System.Windows.Size MeasureOverride(System.Windows.Size constraint)
        {
            Size desiredSize = base.MeasureOverride(constraint);
            double offsetLeft = -desiredSize.Width;
            if (offsetLeft != OffsetLeft)
            {
                OffsetLeft = offsetLeft;
            }

            return desiredSize;
        }
    }
}
