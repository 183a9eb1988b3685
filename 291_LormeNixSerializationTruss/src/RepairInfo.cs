/*
 * Pairs a list of damage groups with an optional repair state; both constructors only store what
 * they are given, and RepairState stays null when not set.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class RepairInfo
    {
        public List<DamageGroup> DamageGroups { get; set; }
        public TrussRepairState? RepairState { get; set; }

        public RepairInfo()
        { }

        public RepairInfo(List<DamageGroup> damageGroups, TrussRepairState? repairState)
        {
            DamageGroups = damageGroups;
            RepairState = repairState;
        }
    }
}
