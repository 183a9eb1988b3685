/*
 * Places an item in a bundle by row and position, with its item type, width and the X and Y start
 * and stop coordinates. Clone is virtual so that derived records, such as the panel record, copy
 * as their own type.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [global::System.Serializable]
    public class OutputBundleItemRecord : IOutputBundleItemRecord
    {
        public OutputBundleItemRecord()
        { }
        /// <summary>
        /// Copies only the fields declared here; the panel record calls this first and then copies
        /// its own.
        /// </summary>
        public OutputBundleItemRecord(OutputBundleItemRecord copyRecord)
        {
            BundleRow = copyRecord.BundleRow;
            BundlePosition = copyRecord.BundlePosition;
            BundleItemType = copyRecord.BundleItemType;
            Width = copyRecord.Width;
            CoordXStart = copyRecord.CoordXStart;
            CoordXStop = copyRecord.CoordXStop;
            CoordYStart = copyRecord.CoordYStart;
            CoordYStop = copyRecord.CoordYStop;
        }

        public int BundleRow { get; set; }
        public int BundlePosition { get; set; }
        public OutputBundleItemType BundleItemType { get; set; }
        public double Width { get; set; }
        public double CoordXStart { get; set; }
        public double CoordXStop { get; set; }
        public double CoordYStart { get; set; }
        public double CoordYStop { get; set; }

        /// <summary>
        /// OutputBundlePanelRecord overrides this, so cloning a panel through this type still gives
        /// a panel.
        /// </summary>
        public virtual IOutputBundleItemRecord Clone()
        {
            return new OutputBundleItemRecord(this);
        }
    }
}
