using System;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Common;
using LormeNix.Foundation.Validation;

namespace LormeNix.Administration.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The project numbering look-up the Management load test (part 075) makes before it generates
    /// a new project's reference.
    /// </summary>
    public partial class NumberingSystemManagerBC
    {
        /// <summary>
        /// The numbering system that generates project references for an organization (a
        /// facility): the category form with <see cref="CategoryType.Project"/>, as part 153's job
        /// creation asks for a project's numbering system.
        /// </summary>
        public NumberingSystem GetNumberingSystemUsedForGeneratingReference(IOrganization owner)
        {
            return GetNumberingSystemUsedForGeneratingReference(owner, CategoryType.Project);
        }

        /// <summary>
        /// A new structure's reference from its numbering system, with the sequence number (the
        /// incremented portion of the reference) it took; a broken rule where it can't be generated
        /// in full. The same generation as <see cref="GenerateReferenceForStructure"/>, in the form
        /// of <see cref="GenerateReferenceNumberForProject"/>.
        /// </summary>
        public BrokenRule GenerateReferenceNumberForStructure(NumberingSystem numberingSystem, Facility facility, CompanyProfile customer, Employee salesPerson,
            Guid projectId, Guid orderTransactionId, Guid structureId, string projectReference, string orderTransactionReference,
            string structureCategoryAlias, long? structureDbId, out string sequenceNumber, out string reference)
        {
            return Generate(numberingSystem, facility, customer, salesPerson, projectId, orderTransactionId, structureId, projectReference,
                orderTransactionReference, null, structureCategoryAlias, false, out sequenceNumber, out reference);
        }
    }
}
