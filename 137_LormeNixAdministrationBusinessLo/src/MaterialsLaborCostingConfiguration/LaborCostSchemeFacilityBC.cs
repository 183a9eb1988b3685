/*
 * Handles the facility links of labor cost schemes, with a static factory and Facility reported as
 * the parent type for master-container children.
 */
namespace LormeNix.Administration.BusinessLogic.MaterialsLaborCostingConfiguration
{
	using System;
	using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
	using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
	using LormeNix.Infrastructure.BC;

	public class LaborCostSchemeFacilityBC : RootEntityBC<LaborCostSchemeFacility>
	{
		public static LaborCostSchemeFacility CreateCostSchemeFacility(Facility facility)
		{
			// Only FacilityId is set here; the scheme id is stamped later by
			// LaborCostSchemeBC.AddCostSchemeFacility.
			return new LaborCostSchemeFacility { FacilityId = facility.Id };
		}

        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            return new Type[] { typeof(Facility) };
        }
	}
}
