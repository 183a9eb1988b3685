using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using System;
using System.Collections.Generic;

namespace LormeNix.Administration.BusinessManagers.StandardItemLists
{
    /// <summary>
    /// The contract of <see cref="FacilityItemListManagerBC"/>, as the projects screens (part 182) are handed it.
    /// </summary>
    public interface IFacilityItemListManagerBC
    {
        IEnumerable<(Guid FacilityItemListId, long StructureDbId)> GetActiveFacilityLists(long structureDbId);

        void InsertActiveFacilityItemList(Guid facilityItemListId, long structureDbId);
    }
}
