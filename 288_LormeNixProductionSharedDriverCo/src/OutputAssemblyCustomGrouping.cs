/*
 * Extends the assembly record with grouping data: a group type, a batch group id and sequence, and
 * a name. The copy constructor lets the base record copy its own fields and lists first, then adds
 * the four grouping values, and Clone builds on that.
 */
using System;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.TransferData;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputAssemblyCustomGrouping : OutputAssemblyRecord, IAssemblyCustomGrouping
    {
        #region Construction
        public OutputAssemblyCustomGrouping() { }

        public OutputAssemblyCustomGrouping(OutputAssemblyCustomGrouping assemblyCustomGrouping)
            : base(assemblyCustomGrouping)
        {
            GroupType = assemblyCustomGrouping.GroupType;
            BatchGroupId = assemblyCustomGrouping.BatchGroupId;
            BatchGroupSequence = assemblyCustomGrouping.BatchGroupSequence;
            GroupName = assemblyCustomGrouping.GroupName;

        }

        #endregion

        #region IOutputAssemblyRecord Driver Implementation
        /// <summary>
        /// Overrides the base Clone, so cloning through an IOutputAssemblyRecord reference still
        /// yields a grouping object with its grouping fields kept.
        /// </summary>
        public override IOutputAssemblyRecord Clone()
        {
            return new OutputAssemblyCustomGrouping(this);
        }

        #endregion
        #region IAssemblyCustomGrouping Driver Implementation
        public TaskGroupType GroupType { get; set; }

        public int BatchGroupId { get; set; }

        public int BatchGroupSequence { get; set; }

        public string GroupName { get; set; }

        #endregion
    }
}
