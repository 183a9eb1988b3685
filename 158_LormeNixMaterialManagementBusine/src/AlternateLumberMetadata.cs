using System;
using System.Collections.Generic;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// Contains metadata about an AlternateLumber entity: the ids of its member lumbers.
    /// </summary>
    [Serializable]
    internal class AlternateLumberMetadata : IMaterialMetadata
    {
        public IList<Guid> MemberLumberIds { get; } = new List<Guid>();
    }
}
