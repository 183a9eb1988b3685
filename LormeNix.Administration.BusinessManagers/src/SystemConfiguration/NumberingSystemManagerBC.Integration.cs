using System;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Foundation.Validation;

namespace LormeNix.Administration.BusinessManagers.SystemConfiguration
{
    public partial interface INumberingSystemManagerBC
    {
        BrokenRule GenerateReferenceNumberForStructure(NumberingSystem numberingSystem, Facility facility, CompanyProfile customer, Employee salesPerson,
            Guid projectId, Guid orderTransactionId, Guid structureId, string projectReference, string orderTransactionReference,
            string structureCategoryAlias, long? structureDbId, out string sequenceNumber, out string reference);
    }

    /// <summary>
    /// The name of a numbering system's category, as the management integration (part 153) puts it
    /// into the message of a numbering system that has no sequential number.
    /// </summary>
    public partial class NumberingSystemManagerBC
    {
        public static string GetCategoryTypeName(NumberingSystem numberingSystem)
        {
            return numberingSystem == null ? string.Empty : numberingSystem.CategoryType.ToString();
        }
    }
}
