using System;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities
{
    /// <summary>
    /// For entities linked to a manufacturing facility and to relations between facilities.
    /// </summary>
    public interface IFacilityRelatableEntity
    {
        /// <summary>
        /// The Facility Relations with other facilities
        /// </summary>
        EntityCollection<FacilityRelation> FacilityRelations { get; }

        /// <summary>
        /// The Facility the entity is manufactured at
        /// </summary>
        Guid ManufacturingFacilityId { get; }
    }
}
