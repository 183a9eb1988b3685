/*
 * Declares generating, checking, assigning and removing the reference strings of projects, order
 * transactions and structures.
 */
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Services.MultiFamily
{
    public interface IMultiFamilyReferenceService
    {
        void SetValues(Project project, Employee salesPerson, CompanyProfile? customer, string projectSequenceNumber,
            TransactionStatusBlockDetail transactionStatusBlockDetail);
        void AddReference(string reference);
        void AssignOrderTransactionReference(Dialogs.MultiFamily.ProjectPlannerNode node, OrderTransaction orderTransaction);
        /// <summary>
        /// Returns a bool, which lets a caller test a reference before calling AddReference with
        /// it.
        /// </summary>
        bool CheckReferenceUniqueness(string reference);
        /// <summary>
        /// The sequence number comes back through an out parameter. That value is what
        /// RemoveProjectReference takes, together with the same project and numbering system, to
        /// undo the generation.
        /// </summary>
        void GenerateProjectReference(Project project, NumberingSystem numberingSystem, out string sequenceNumber);
        string GenerateOTReference(out string sequenceNumber);
        string GenerateStructureReference(OrderTransaction orderTransaction, Structure structure);
        void RemoveProjectReference(Project project, NumberingSystem numberingSystem, string sequenceNumber);
        /// <summary>
        /// The parameterless overload has no project or sequence number, so it can only act on
        /// state kept by the implementation.
        /// </summary>
        void RemoveProjectReference();
        void RemoveOTReference(Dialogs.MultiFamily.ProjectPlannerNode node);
        void RemoveReference(string reference);
        void UpdateReferenceNumberOwnerId(OrderTransaction orderTransaction);
    }
}
