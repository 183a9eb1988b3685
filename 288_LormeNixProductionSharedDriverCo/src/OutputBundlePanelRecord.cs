using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [global::System.Serializable]
    public class OutputBundlePanelRecord : OutputBundleItemRecord, IOutputBundlePanelRecord
    {
        public OutputBundlePanelRecord()
        { }
        /// <summary>
        /// The base constructor copies the item's grid and coordinate fields; this adds the panel's
        /// assembly link and edge hold-backs.
        /// </summary>
        public OutputBundlePanelRecord(OutputBundlePanelRecord copyRecord)
            : base(copyRecord)
        {
            AssemblyId = copyRecord.AssemblyId;
            LeftEdgeHoldBack = copyRecord.LeftEdgeHoldBack;
            RightEdgeHoldBack = copyRecord.RightEdgeHoldBack;
            TopEdgeHoldBack = copyRecord.TopEdgeHoldBack;
            BottomEdgeHoldBack = copyRecord.BottomEdgeHoldBack;
        }

        public long AssemblyId { get; set; }
        public double LeftEdgeHoldBack { get; set; }
        public double RightEdgeHoldBack { get; set; }
        public double TopEdgeHoldBack { get; set; }
        public double BottomEdgeHoldBack { get; set; }

        /// <summary>
        /// Overrides the base Clone, so a panel reached through the base item type is also cloned
        /// as a panel and keeps its fields.
        /// </summary>
        public override IOutputBundleItemRecord Clone()
        {
            return new OutputBundlePanelRecord(this);
        }
    }
}
