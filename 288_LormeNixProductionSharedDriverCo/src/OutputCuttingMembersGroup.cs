/*
 * Groups cutting members under one batch id, sequence and name as a serializable record. Clone
 * copies the group together with every member in it.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.TransferData;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputCuttingMembersGroup : IOutputCuttingMembersGroup
    {
        public OutputCuttingMembersGroup()
        {
        }

        /// <summary>
        /// The group's list is rebuilt from each member's own Clone, so the new group owns a
        /// different list from the source. A null TaskMembersList, which is also what the
        /// parameterless constructor leaves, is copied as null. Each entry must be non-null.
        /// </summary>
        public OutputCuttingMembersGroup(OutputCuttingMembersGroup membersGroup)
        {
            BatchGroupId = membersGroup.BatchGroupId;
            BatchGroupSequence = membersGroup.BatchGroupSequence;
            GroupName = membersGroup.GroupName;
            TaskMembersList = membersGroup.TaskMembersList?.Select(cuttingMember => cuttingMember.Clone()).ToList();
        }

        public int BatchGroupId { get; set; }

        public int BatchGroupSequence { get; set; }

        public string GroupName { get; set; }

        public IEnumerable<IOutputCuttingMember> TaskMembersList { get; set; }

        public IOutputCuttingMembersGroup Clone()
        {
            return new OutputCuttingMembersGroup(this);
        }
    }
}
