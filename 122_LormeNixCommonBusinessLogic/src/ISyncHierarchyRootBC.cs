using System;
using System.Collections;
using System.Collections.Generic;
using LormeNix.Infrastructure.BC;
using LormeNix.Common.BusinessEntities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.DAC;

namespace LormeNix.Common.BusinessLogic
{
    public interface ISyncHierarchyRootBC
    {
        /// <summary>
        /// Gets all the updated/new entities for the specific Hierarchy Level (ie, for a Job: Job + PopulatedBconFields + SubForms + SubForms.PopulatedBconFields).
        /// This are all the entities that have been modified + the entities that belongs to a Parent who has been modified
        /// </summary>
        /// <returns></returns>
        IEnumerable<SyncHierarchyDetail> GetModifiedEntitiesInHierarchy(IEnumerable<SyncHierarchyLevel> cachedSyncHierarchyLevels, 
                                                                           out IEnumerable<SyncHierarchyLevel> updatedSyncHierarchyLevels);

        
        IDictionary<Enum, Type> SyncHierarchyLevelToEntityTypeMap { get; }
    }
}
