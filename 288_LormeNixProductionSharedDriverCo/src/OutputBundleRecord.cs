/*
 * Groups bundle items under a bundle id, name and weight. The copy constructor rebuilds the item
 * list by cloning each item, and Clone returns that copy.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [global::System.Serializable]
    public class OutputBundleRecord : IOutputBundleRecord
    {
        public OutputBundleRecord()
        { }
        public OutputBundleRecord(OutputBundleRecord copyRecord)
        {
            BundleId = copyRecord.BundleId;
            BundleName = copyRecord.BundleName;
            Weight = copyRecord.Weight;
            // Item Clone is virtual, so panel items stay panels in the copy; a null list stays
            // null.
            BundleItemList = copyRecord.BundleItemList?.Select(item => item.Clone()).ToList();
        }

        public long BundleId { get; set; }
        public string BundleName { get; set; }
        public double Weight { get; set; }
        public IEnumerable<IOutputBundleItemRecord> BundleItemList { get; set; }

        public IOutputBundleRecord Clone()
        {
            return new OutputBundleRecord(this);
        }
    }
}
