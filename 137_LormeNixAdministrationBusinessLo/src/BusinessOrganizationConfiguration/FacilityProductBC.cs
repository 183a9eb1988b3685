/*
 * Registers FacilityProduct as a child entity whose only parent type, when loaded as a child of a
 * master container, is Facility. The same type is returned whatever master container type is
 * passed, which matches its place in FacilityBC.GetEntities.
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
    /// Business Class for FacilityProduct.
    /// </summary>
    public class FacilityProductBC : ChildEntityBC<FacilityProduct>
    {
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            return new Type[] { typeof(Facility) };
        }
    }
}
