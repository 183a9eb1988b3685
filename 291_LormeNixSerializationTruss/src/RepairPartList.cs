/*
 * Groups scab and gusset repair parts into two independent lists, stored as given by the
 * constructor or set later; either list may be null.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class RepairPartList
    {
        public List<RepairScab> RepairScabs { get; set; }
        public List<RepairGusset> RepairGussets { get; set; }

        public RepairPartList()
        { }

        public RepairPartList(List<RepairScab> repairScabs, List<RepairGusset> repairGussets)
        {
            RepairScabs = repairScabs;
            RepairGussets = repairGussets;
        }
    }
}
