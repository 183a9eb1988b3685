/*
 * Grid column whose cell template is a FloorPerformanceReframingProgressCell, so each of its cells
 * paints a progress bar or status text.
 */
using System;
using System.Windows.Forms;

namespace FloorSystems.FEMFloorSystems
{
    /// <summary> Reframing Progress Column </summary>
    public class FloorPerformanceReframingProgressColumn : DataGridViewColumn
    {
        public FloorPerformanceReframingProgressColumn()
            : base()
        {
            this.CellTemplate = new FloorPerformanceReframingProgressCell();
        }

        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            set
            {
                base.CellTemplate = value;
            }
        }

        private FloorPerformanceReframingProgressCell ProgressBarCellTemplate
        {
            get
            {
                // A direct cast, so it throws InvalidCastException if CellTemplate has been set to
                // another cell type.
                return (FloorPerformanceReframingProgressCell)this.CellTemplate;
            }
        }
    }
}
