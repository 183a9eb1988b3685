/*
 * Ties PricingSetting child entities to Facility as their only parent type, whatever master
 * container type is passed. FacilityBC seeds one PricingSetting on each new facility and loads
 * them in GetEntities.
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
    /// Business Class for PricingSetting.
    /// </summary>
    public class PricingSettingBC : ChildEntityBC<PricingSetting>
    {
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            return new Type[] { typeof(Facility) };
        }
    }
}
