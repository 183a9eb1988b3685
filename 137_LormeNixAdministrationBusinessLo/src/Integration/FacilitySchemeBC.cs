/*
 * Handles FacilityScheme root entities, adding nothing beyond its base except reporting Facility
 * as the only parent type for master-container children.
 */
namespace LormeNix.Administration.BusinessLogic.Integration
{
	using System;
	using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
	using LormeNix.Administration.BusinessEntities.Integration;
	using LormeNix.Infrastructure.BC;

	public class FacilitySchemeBC : RootEntityBC<FacilityScheme>
	{
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            return new Type[] { typeof(Facility) };
        }
	}
}
