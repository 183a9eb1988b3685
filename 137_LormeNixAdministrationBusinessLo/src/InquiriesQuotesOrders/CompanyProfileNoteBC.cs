/*
 * Handles company profile notes as child entities; whatever master container is passed, their
 * parent type is always CompanyProfile.
 */
namespace LormeNix.Administration.BusinessLogic.InquiriesQuotesOrders
{
    using System;

    using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
    using LormeNix.Infrastructure.BC;

    public sealed class CompanyProfileNoteBC : ChildEntityBC<CompanyProfileNote>
    {
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            return new[] { typeof(CompanyProfile) };
        }
    }
}
