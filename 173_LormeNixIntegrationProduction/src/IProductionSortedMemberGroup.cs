/*
 * Pairs one workstation's id, name and type with a sequence of sorted members; PerformMemberSort
 * returns these groups.
 */
using LormeNix.EntityTypes;
using System;
using System.Collections.Generic;

namespace LormeNix.Integration.Production
{
    public interface IProductionSortedMemberGroup
    {
        Guid WorkstationId { get; }
        string WorkstationName { get; }
        string WorkstationType { get; }
        IEnumerable<IProductionSortedMember> Members { get; }
    }
}
