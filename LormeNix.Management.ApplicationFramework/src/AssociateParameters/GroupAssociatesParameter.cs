using System;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Management.ApplicationFramework.AssociateParameters
{
    /// <summary>
    /// The associates parameter of a group: the database id of its group container, which selects
    /// the group-based procedures of the DACs that read it.
    /// </summary>
    [Serializable]
    public class GroupAssociatesParameter : SupplyAssociatesParameter
    {
        public long? GroupContainerId { get; set; }
    }
}
