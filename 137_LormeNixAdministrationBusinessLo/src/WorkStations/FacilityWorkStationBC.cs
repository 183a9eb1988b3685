/*
 * Business component for FacilityWorkStation entities. Its only addition to the root-entity base
 * declares Facility as their parent type under master containers.
 */
using System;

using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessLogic.WorkStations
{
    public class FacilityWorkStationBC : RootEntityBC<FacilityWorkStation>, IChildrenOfMasterContainerBC
    {
        /// <summary>
        /// Returns Facility whatever masterContainerType is passed.
        /// </summary>
        public override Type[] GetParentTypesForChildrenOfMasterContainer( Type masterContainerType )
        {
            return new Type[] { typeof( Facility ) };
        }
    }
}
