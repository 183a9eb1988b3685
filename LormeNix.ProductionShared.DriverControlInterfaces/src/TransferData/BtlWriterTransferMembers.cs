// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds: the members that the BTL writer (part 174) reads, which the
// records of part 288 hold.
using System.Collections.Generic;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlInterfaces.TransferData
{
    public partial interface IOutputAssemblyTransferData
    {
        string JobId { get; set; }
        string Customer { get; set; }
        IEnumerable<IOutputCuttingMembersGroup> TaskMemberGroupsList { get; set; }
    }

    public partial interface IOutputCuttingMembersGroup
    {
        int BatchGroupId { get; set; }
        int BatchGroupSequence { get; set; }
        IEnumerable<IOutputCuttingMember> TaskMembersList { get; set; }
    }

    public partial interface IOutputCuttingMember
    {
        IOutputMemberRecord MemberRecord { get; set; }
        long ParentItemId { get; set; }
        int MatchingId { get; set; }
    }
}
