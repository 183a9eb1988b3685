using System;
using System.Collections.Generic;

namespace LormeNix.Objects.Truss.RepairInfo
{
    /// <summary>
    /// The damage groups of a repaired truss; the truss copies them into a new truss's repair info.
    /// </summary>
    [Serializable]
    public class RepairInfo
    {
        private List<DamageGroup> damageGroups = new List<DamageGroup>();

        public void Copy(RepairInfo from)
        {
            if (from == null || from == this)
                return;
            damageGroups = new List<DamageGroup>(from.damageGroups);
        }
    }
}
