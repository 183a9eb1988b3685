/*
 * Declares the parent types of FacilityRelation child entities when they load as children of a
 * master container. The parents are order transactions, product item structures and groups. The
 * same three types are returned whatever master container type is passed, and none of them is
 * Facility.
 */
namespace LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration
{
    using System;

    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Infrastructure.BC;
    using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;

    using ProductDesignStructure = ProjectManagement.BusinessEntities.ProductItemStructures;
    using InquiriesQuotesOrders = ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
    using Groups = ProjectManagement.BusinessEntities.Groups;

    /// <summary>
    /// Business Class for FacilityRelation.
    /// </summary>
    public class FacilityRelationBC : ChildEntityBC<FacilityRelation>
    {
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            return new Type[] { typeof(InquiriesQuotesOrders.OrderTransaction), typeof(ProductDesignStructure.Structure), typeof(Groups.Group) };
        }
    }
}
