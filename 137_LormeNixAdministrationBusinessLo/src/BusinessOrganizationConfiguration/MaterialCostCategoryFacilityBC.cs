/*
 * Returns the requesting master container's own type as the only parent, so
 * MaterialCostCategoryFacility rows attach directly to whichever container loads them. For
 * example, a load through FacilityBC.GetEntities, which lists this type, attaches them to the
 * Facility.
 */
namespace LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration
{
    using System;

    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.BC;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;

    using Resources = LormeNix.Administration.Resources;

    /// <summary>
    /// Business Class for MaterialCostCategoryFacility.
    /// </summary>
    public class MaterialCostCategoryFacilityBC : RootEntityBC<MaterialCostCategoryFacility>
    {
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            return new Type[] { masterContainerType };
        }
    }
}
