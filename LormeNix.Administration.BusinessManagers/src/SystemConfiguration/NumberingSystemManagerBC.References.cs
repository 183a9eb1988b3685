using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessLogic.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.DataAccess.SystemConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.Administration.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The references a numbering system generates for projects, order transactions, structures
    /// and groups (part 182's screens and services, 153's job creation): the next sequence number
    /// of the owner its cycling frequency names, the reference built from the system's reference
    /// items, the scope (uniqueness level) a reference must be unique in, the sequence numbers and
    /// references given back when a generated reference is not kept. The numbering system business
    /// controller (part 137) and its data access (part 083) hold the stored procedures.
    /// </summary>
    public partial class NumberingSystemManagerBC
    {
        private const string NoSequentialNumberWarning = "NumberingSystem_NoSequentialNumberWarning";
        private const string ThresholdLimitIsReached = "NumberingSystem_Threshold_Limit_Is_Reached";

        #region Scopes

        /// <summary>
        /// The id a reference of the numbering system must be unique under: its configuration
        /// block, the project, the order transaction or the structure, as its uniqueness level
        /// says; empty where that level's id is not given.
        /// </summary>
        public static Guid GetUniquenessLevelId(NumberingSystem numberingSystem, Guid? orderTransactionId, Guid? projectId, Guid? structureId)
        {
            if (numberingSystem == null)
            {
                return Guid.Empty;
            }

            switch (numberingSystem.UniquenessLevel)
            {
                case NumberingSystemUniquenessLevel.ConfigurationBlock:
                    return numberingSystem.ConfigurationBlockId;
                case NumberingSystemUniquenessLevel.Project:
                    return projectId ?? Guid.Empty;
                case NumberingSystemUniquenessLevel.OT:
                    return orderTransactionId ?? Guid.Empty;
                case NumberingSystemUniquenessLevel.Structure:
                    return structureId ?? Guid.Empty;
                default:
                    return Guid.Empty;
            }
        }

        /// <summary>
        /// The owner whose sequence counter the numbering system counts with, as its cycling
        /// frequency owner names it (the numbering system itself, the business, the facility, the
        /// customer, the sales person, the project, the order transaction or the structure); empty
        /// where that owner is not given.
        /// </summary>
        public Guid GetOwnerOfCyclingFrequency(NumberingSystem numberingSystem, Guid businessId, Guid facilityId, Guid? customerId, Guid? salesPersonId,
            Guid projectId, Guid? orderTransactionId, Guid? structureId)
        {
            if (numberingSystem == null)
            {
                return Guid.Empty;
            }

            switch (numberingSystem.CyclingFrequencyOwner)
            {
                case CyclingFrequencyOwner.NumberingSystem:
                    return numberingSystem.Id;
                case CyclingFrequencyOwner.Business:
                    return businessId;
                case CyclingFrequencyOwner.Facility:
                    return facilityId;
                case CyclingFrequencyOwner.Customer:
                    return customerId ?? Guid.Empty;
                case CyclingFrequencyOwner.SalesPerson:
                    return salesPersonId ?? Guid.Empty;
                case CyclingFrequencyOwner.Project:
                    return projectId;
                case CyclingFrequencyOwner.OrderTransaction:
                    return orderTransactionId ?? Guid.Empty;
                case CyclingFrequencyOwner.Structure:
                    return structureId ?? Guid.Empty;
                default:
                    return numberingSystem.Id;
            }
        }

        #endregion

        #region Uniqueness

        /// <summary>
        /// Whether no other owner holds the reference in the scope the numbering system's
        /// uniqueness level gives (for an order transaction, under its status). The database keeps
        /// the reference for the owner when it is unique. A blank reference, or one without a
        /// numbering system or scope, has nothing to collide with.
        /// </summary>
        public static bool IsReferenceUnique(NumberingSystem numberingSystem, string reference, long? ownerDatabaseId, Guid? projectId = null,
            Guid? orderTransactionId = null, Guid? structureId = null, Guid? transactionStatusId = null)
        {
            if (numberingSystem == null || string.IsNullOrWhiteSpace(reference))
            {
                return true;
            }

            Guid uniqueLevelId = GetUniquenessLevelId(numberingSystem, orderTransactionId, projectId, structureId);
            if (uniqueLevelId == Guid.Empty)
            {
                return true;
            }

            return ((NumberingSystemDAC)ManagerBCMapper.Instance.GetManagerBC<NumberingSystemManagerBC, NumberingSystem>().DAC).SaveUniqueReference(uniqueLevelId, ownerDatabaseId, reference, string.Empty,
                numberingSystem.CategoryType, transactionStatusId);
        }

        /// <summary>
        /// Whether a reference copied with its entity from a source order transaction (and
        /// structure) is unique where it lands: a copy that lands in the scope its source has, with
        /// its old reference unchanged, collides with the source; otherwise it is checked as any
        /// reference is.
        /// </summary>
        public static bool IsReferenceUniqueForCopied(NumberingSystem numberingSystem, string reference, long? ownerDatabaseId, Guid projectId,
            Guid orderTransactionId, Guid? structureId, OrderTransaction sourceOrderTransaction, Guid sourceStructureId, CategoryType categoryType, string oldReference)
        {
            if (numberingSystem == null || string.IsNullOrWhiteSpace(reference))
            {
                return true;
            }

            Guid newScope = GetUniquenessLevelId(numberingSystem, orderTransactionId, projectId, structureId);
            Guid sourceScope = GetUniquenessLevelId(numberingSystem, sourceOrderTransaction?.Id, sourceOrderTransaction?.ProjectId, sourceStructureId);
            if (newScope != Guid.Empty && newScope == sourceScope && string.Equals(reference, oldReference, StringComparison.OrdinalIgnoreCase)
                && categoryType == numberingSystem.CategoryType)
            {
                return false;
            }

            return IsReferenceUnique(numberingSystem, reference, ownerDatabaseId, projectId, orderTransactionId, structureId);
        }

        /// <summary>
        /// Records the owner (by its database id) of a reference in the numbering system's scope.
        /// Nothing is recorded for a blank reference or where no scope is given.
        /// </summary>
        public void SaveUsedReferencesOwner(NumberingSystem numberingSystem, string reference, long? ownerDatabaseId, Guid projectId,
            Guid? orderTransactionId, Guid? structureId, Guid? transactionStatusId = null)
        {
            if (numberingSystem == null || string.IsNullOrWhiteSpace(reference))
            {
                return;
            }

            Guid uniqueLevelId = GetUniquenessLevelId(numberingSystem, orderTransactionId, projectId, structureId);
            if (uniqueLevelId != Guid.Empty)
            {
                ((NumberingSystemDAC)DAC).SaveUsedReferencesOwner(uniqueLevelId, ownerDatabaseId.GetValueOrDefault(), numberingSystem.CategoryType, reference, transactionStatusId);
            }
        }

        #endregion

        #region Generation

        /// <summary>
        /// Whether an entity copied (or given a new order transaction) takes a new reference: never
        /// without a numbering system or under manual numbering; a system that inherits or keeps
        /// its sequence keeps the reference where the copy matches the existing entity and its
        /// order transaction is new, or where no transaction exists yet; any other system makes a
        /// new one.
        /// </summary>
        public bool ShouldGenerateNewReference(NumberingSystem numberingSystem, bool doesStrOrOTMatchExistingAndOTIsNew, bool doesTransactionExist)
        {
            if (numberingSystem == null || numberingSystem.NumberingMethod == NumberingMethod.Manual)
            {
                return false;
            }

            switch (numberingSystem.SchemeType)
            {
                case NumberingScheme.InheritScheme:
                case NumberingScheme.KeepSequenceNumberOnly:
                case NumberingScheme.ChangeIDCharOnly:
                    return !doesStrOrOTMatchExistingAndOTIsNew && doesTransactionExist;
                default:
                    return true;
            }
        }

        /// <summary>
        /// A project's reference from its numbering system and facility, with the sequence number
        /// it took; a broken rule where it can't be generated in full.
        /// </summary>
        public BrokenRule GenerateReferenceNumberForProject(NumberingSystem numberingSystem, Facility facility, Guid projectId, long? projectDbId,
            out string sequenceNumber, out string reference)
        {
            return Generate(numberingSystem, facility, null, null, projectId, null, null, null, null, null, null, false,
                out sequenceNumber, out reference);
        }

        /// <summary>
        /// An order transaction's reference from its status's numbering system, dated with the
        /// transaction's creation, with the sequence number it took; a broken rule where it can't
        /// be generated in full. An existing order transaction (a database id) that already took a
        /// sequence number under the status keeps it.
        /// </summary>
        public BrokenRule GenerateReferenceForOT(TransactionStatusBlockDetail transactionStatusBlockDetail, Facility facility, CompanyProfile customer,
            Employee salesPerson, Guid projectId, Guid orderTransactionId, string projectReference, long? dbId, ref string sequenceNumber,
            ref string reference, DateTime createdDate)
        {
            NumberingSystem numberingSystem = transactionStatusBlockDetail?.NumberingSystem;
            if (dbId.HasValue && transactionStatusBlockDetail != null && string.IsNullOrEmpty(sequenceNumber))
            {
                sequenceNumber = GetGeneratedSequenceNumber(dbId.Value, transactionStatusBlockDetail.TransactionStatusId);
            }

            if (!string.IsNullOrEmpty(sequenceNumber) && numberingSystem != null)
            {
                if (!NumberingSystemBC.CanGenerateReference(numberingSystem, facility, customer, salesPerson, projectReference, null, null, null))
                {
                    reference = string.Empty;
                    return new BrokenRule(numberingSystem, NoSequentialNumberWarning);
                }

                reference = BuildReference(numberingSystem, facility, customer, salesPerson, projectReference, null, null, null, sequenceNumber, createdDate);
                return null;
            }

            string newSequenceNumber;
            string newReference;
            BrokenRule brokenRule = Generate(numberingSystem, facility, customer, salesPerson, projectId, orderTransactionId, null,
                projectReference, null, null, null, false, out newSequenceNumber, out newReference, createdDate);
            sequenceNumber = newSequenceNumber;
            reference = newReference;
            return brokenRule;
        }

        /// <summary>
        /// A structure's reference from its numbering system, with the sequence number (the
        /// incremented portion of the reference) it took. A broken rule is not returned here: where
        /// the reference can't be generated in full it is empty.
        /// </summary>
        public string GenerateReferenceForStructure(NumberingSystem numberingSystem, Facility facility, CompanyProfile companyProfile, Employee salesPerson,
            Guid projectId, Guid orderTransactionId, Guid structureId, long? structureDbId, string projectReference, string orderTransactionReference,
            string structureCategoryAlias, out string incrementedPortionOfReference)
        {
            string reference;
            Generate(numberingSystem, facility, companyProfile, salesPerson, projectId, orderTransactionId, structureId, projectReference,
                orderTransactionReference, null, structureCategoryAlias, false, out incrementedPortionOfReference, out reference);
            return reference;
        }

        /// <summary>
        /// A group's reference from its numbering system: the full reference, and the value of
        /// its generated (sequence) segment. A structure's group counts under the structure; the
        /// value already held is kept where the caller asks to reuse it.
        /// </summary>
        public BrokenRule GenerateReferenceNumberForGroup(NumberingSystem numberingSystem, Facility facility, CompanyProfile customer, Employee salesPerson,
            Guid projectId, Guid? orderTransactionId, Guid? structureId, string projectReference, string orderTransactionReference, string structureReference,
            bool reuseValue, ref string fullReferenceValue, ref string value)
        {
            if (reuseValue && !string.IsNullOrEmpty(value) && numberingSystem != null)
            {
                fullReferenceValue = BuildReference(numberingSystem, facility, customer, salesPerson, projectReference, orderTransactionReference,
                    structureReference, null, value, null);
                return null;
            }

            string sequenceNumber;
            string reference;
            BrokenRule brokenRule = Generate(numberingSystem, facility, customer, salesPerson, projectId, orderTransactionId, structureId, projectReference,
                orderTransactionReference, structureReference, null, structureId.HasValue, out sequenceNumber, out reference);
            fullReferenceValue = reference;
            value = sequenceNumber;
            return brokenRule;
        }

        /// <summary>
        /// The sequence number an existing order transaction took under the status.
        /// </summary>
        public string GetGeneratedSequenceNumber(long orderTransactionDbId, Guid transactionStatusId)
        {
            return new TransactionManager(DAC.DataContext).ExecuteCustomFunction(NumberingSystemBC.CustomFunction.GetGeneratedSequenceNumberByOwnerId,
                typeof(NumberingSystem), orderTransactionDbId, transactionStatusId) as string;
        }

        /// <summary>
        /// The reference an existing order transaction had under the status (before it moved on).
        /// </summary>
        public string GetGeneratedReferenceNumber(long orderTransactionDbId, Guid transactionStatusId)
        {
            return new TransactionManager(DAC.DataContext).ExecuteCustomFunction(NumberingSystemBC.CustomFunction.GetPreviousStatusReferenceNumberByOwnerId,
                typeof(NumberingSystem), orderTransactionDbId, transactionStatusId) as string;
        }

        /// <summary>
        /// The sequence number the owner's reference was generated with in the scope.
        /// </summary>
        public string GetSequenceNumber(Guid uniqueLevelId, long ownerDatabaseId, CategoryType categoryType)
        {
            return ((NumberingSystemDAC)DAC).GetSequenceNumber(uniqueLevelId, ownerDatabaseId, categoryType);
        }

        /// <summary>
        /// Gives one owner the sequence counter another owner reached (a copy that counts on).
        /// </summary>
        public void CopyGeneratedSequenceCounter(Guid numberingSystemId, Guid fromOwnerId, Guid toOwnerId)
        {
            ((NumberingSystemDAC)DAC).CopySequenceCounterByOwner(numberingSystemId, fromOwnerId, toOwnerId);
        }

        /// <summary>
        /// Drops the owner's sequence counter (a copy given up).
        /// </summary>
        public void DeleteGeneratedSequenceCounterByOwner(Guid numberingSystemId, Guid ownerId)
        {
            ((NumberingSystemDAC)DAC).DeleteSequenceCounterByOwner(numberingSystemId, ownerId);
        }

        #endregion

        #region Numbers given back

        /// <summary>
        /// Gives a generated sequence number back to the numbering system's pool of unused numbers
        /// (a reference not kept), under the owner its cycling frequency names and the scope of
        /// the reference; the reference is released with it.
        /// </summary>
        public void HandleUnusedSequenceNumber(NumberingSystem numberingSystem, string sequenceNumber, string reference, Guid businessId, Guid facilityId,
            Guid? customerId, Guid? salesmanId, Guid projectId, Guid? orderTransactionId, Guid? structureId = null, long? databaseId = null, Guid? statusId = null)
        {
            if (numberingSystem == null || string.IsNullOrEmpty(sequenceNumber))
            {
                return;
            }

            Guid ownerId = GetOwnerOfCyclingFrequency(numberingSystem, businessId, facilityId, customerId, salesmanId, projectId, orderTransactionId, structureId);
            Guid uniqueLevelId = GetUniquenessLevelId(numberingSystem, orderTransactionId, projectId, structureId);
            IList<BrokenRule> brokenRules = NumberingSystemBusinessController.AddSequenceNumberToUnusedPool(numberingSystem.Id, databaseId, ownerId, sequenceNumber,
                reference ?? string.Empty, statusId, uniqueLevelId, numberingSystem.CategoryType);
            if (brokenRules != null && brokenRules.Any())
            {
                throw new InvalidOperationException(string.Join(Environment.NewLine, brokenRules.Select(rule => rule.ErrorMessage)));
            }
        }

        /// <summary>
        /// Gives back an order transaction's sequence number under its status, where its reference
        /// is still the one generated with it (built again from the codes given); a reference the
        /// user changed is only released.
        /// </summary>
        public void HandleUnusedSequenceNumberForOT(TransactionStatusBlockDetail transactionStatusBlockDetail, string reference, string sequenceNumber,
            Guid businessId, Guid facilityId, Guid? customerId, Guid? salesPersonId, Guid projectId, Guid? orderTransactionId, long? databaseId,
            string businessCode, string facilityCode, string customerCode, string projectReference, string salesPersonAlias)
        {
            NumberingSystem numberingSystem = transactionStatusBlockDetail?.NumberingSystem;
            if (numberingSystem == null)
            {
                return;
            }

            Guid statusId = transactionStatusBlockDetail.TransactionStatusId;
            string generatedReference = string.IsNullOrEmpty(sequenceNumber) ? null
                : NumberingSystemBC.BuildReference(numberingSystem, OperatingCompanyCode, businessCode, facilityCode, customerCode, projectReference,
                    null, null, null, salesPersonAlias, sequenceNumber);
            if (generatedReference != null && string.Equals(generatedReference, reference, StringComparison.OrdinalIgnoreCase))
            {
                HandleUnusedSequenceNumber(numberingSystem, sequenceNumber, reference, businessId, facilityId, customerId, salesPersonId, projectId,
                    orderTransactionId, null, databaseId, statusId);
            }
            else if (!string.IsNullOrWhiteSpace(reference))
            {
                HandleUnusedReferenceNumber(reference, numberingSystem, orderTransactionId, projectId, null, statusId);
            }
        }

        /// <summary>
        /// Releases a reference that is no longer used from the scope it was unique in.
        /// </summary>
        public void HandleUnusedReferenceNumber(string reference, NumberingSystem numberingSystem, Guid? orderTransactionId, Guid projectId,
            Guid? structureId = null, Guid? statusId = null)
        {
            if (numberingSystem == null || string.IsNullOrWhiteSpace(reference))
            {
                return;
            }

            Guid uniqueLevelId = GetUniquenessLevelId(numberingSystem, orderTransactionId, projectId, structureId);
            if (uniqueLevelId == Guid.Empty)
            {
                return;
            }

            var brokenRules = new TransactionManager(DAC.DataContext).ExecuteCustomFunction(NumberingSystemBC.CustomFunction.DeleteUsedReferenceNumber,
                typeof(NumberingSystem), uniqueLevelId, statusId, reference, numberingSystem.CategoryType) as IList<BrokenRule>;
            if (brokenRules != null && brokenRules.Any())
            {
                throw new InvalidOperationException(string.Join(Environment.NewLine, brokenRules.Select(rule => rule.ErrorMessage)));
            }
        }

        #endregion

        #region Messages

        /// <summary>
        /// Shows what a generation broke: the numbering warnings (no sequential number, the
        /// threshold reached) as a warning, with the "don't show again" item where one is given;
        /// anything else as an error.
        /// </summary>
        public static void ShowErrorMessages(BrokenRule brokenRule, CheckItem checkItem = null)
        {
            if (brokenRule == null)
            {
                return;
            }

            bool isWarning = brokenRule.MessageOrMessageID == NoSequentialNumberWarning || brokenRule.MessageOrMessageID == ThresholdLimitIsReached;
            if (!isWarning)
            {
                MessageBoxEx.ShowErrorMessage(brokenRule.ErrorMessage);
            }
            else if (checkItem != null)
            {
                MessageBoxEx.ShowWarningMessage(brokenRule.ErrorMessage, string.Empty, MessageBoxEx.MessageBoxExButton.OK, checkItem);
            }
            else
            {
                MessageBoxEx.ShowWarningMessage(brokenRule.ErrorMessage);
            }
        }

        #endregion

        #region Helpers

        private NumberingSystemBC NumberingSystemBusinessController
            => (NumberingSystemBC)BCMapper.Instance.GetBC(DAC.DataContext, typeof(NumberingSystem).Name);

        /// <summary>The operating company's business id, the reference item of that name.</summary>
        private static string OperatingCompanyCode
            => ManagerBCMapper.Instance.GetManagerBC<BusinessManagerBC, Business>().GetAllItems().FirstOrDefault(business => business.IsOperatingCompany)?.BusinessID;

        private static string BuildReference(NumberingSystem numberingSystem, Facility facility, CompanyProfile customer, Employee salesPerson,
            string projectReference, string orderTransactionReference, string structureReference, string structureCategoryAlias, string sequenceNumber,
            DateTime? date)
        {
            return NumberingSystemBC.BuildReference(numberingSystem, OperatingCompanyCode, facility?.Business?.BusinessID, facility?.FacilityId,
                customer?.CompanyId, projectReference, orderTransactionReference, structureReference, structureCategoryAlias, salesPerson?.Alias,
                sequenceNumber, date);
        }

        /// <summary>
        /// Takes the next sequence number of the owner the cycling frequency names and builds the
        /// reference with it. Manual numbering, or no numbering system, generates nothing. A
        /// reference whose items lack a value (no customer, no project reference...) or a system
        /// with no sequence number left is not generated (the no-sequential-number warning); a
        /// sequence number past the system's threshold still generates, with the threshold warning.
        /// </summary>
        private BrokenRule Generate(NumberingSystem numberingSystem, Facility facility, CompanyProfile customer, Employee salesPerson, Guid projectId,
            Guid? orderTransactionId, Guid? structureId, string projectReference, string orderTransactionReference, string structureReference,
            string structureCategoryAlias, bool isStructureGroup, out string sequenceNumber, out string reference, DateTime? date = null)
        {
            sequenceNumber = null;
            reference = string.Empty;
            if (numberingSystem == null || numberingSystem.NumberingMethod == NumberingMethod.Manual)
            {
                return null;
            }

            if (!NumberingSystemBC.CanGenerateReference(numberingSystem, facility, customer, salesPerson, projectReference, orderTransactionReference,
                    structureReference, structureCategoryAlias))
            {
                return new BrokenRule(numberingSystem, NoSequentialNumberWarning);
            }

            Guid ownerId = GetOwnerOfCyclingFrequency(numberingSystem, facility?.Business?.Id ?? Guid.Empty, facility?.Id ?? Guid.Empty, customer?.Id,
                salesPerson?.Id, projectId, orderTransactionId, structureId);
            object result = new TransactionManager(DAC.DataContext).ExecuteCustomFunction(NumberingSystemBC.CustomFunction.GetSequencenumber,
                typeof(NumberingSystem), numberingSystem.Id, ownerId, isStructureGroup);
            if (result is IEnumerable<BrokenRule> brokenRules)
            {
                return brokenRules.FirstOrDefault();
            }

            sequenceNumber = result as string;
            bool usesSequenceNumber = numberingSystem.GetSelectedReferenceItems()
                .Any(item => item.ReferenceItem?.Name?.ApplicationSelectionListItemType == ApplicationSelectionListItemType.SequenceNumber);
            if (usesSequenceNumber && string.IsNullOrEmpty(sequenceNumber))
            {
                return new BrokenRule(numberingSystem, NoSequentialNumberWarning);
            }

            reference = BuildReference(numberingSystem, facility, customer, salesPerson, projectReference, orderTransactionReference, structureReference,
                structureCategoryAlias, sequenceNumber, date);
            if (!string.IsNullOrEmpty(sequenceNumber) && NumberingSystemBC.CheckSequenceNumberThreshold(sequenceNumber, numberingSystem))
            {
                return new BrokenRule(numberingSystem, ThresholdLimitIsReached);
            }

            return null;
        }

        #endregion
    }

    public partial interface INumberingSystemManagerBC
    {
        Guid GetOwnerOfCyclingFrequency(NumberingSystem numberingSystem, Guid businessId, Guid facilityId, Guid? customerId, Guid? salesPersonId,
            Guid projectId, Guid? orderTransactionId, Guid? structureId);

        void SaveUsedReferencesOwner(NumberingSystem numberingSystem, string reference, long? ownerDatabaseId, Guid projectId,
            Guid? orderTransactionId, Guid? structureId, Guid? transactionStatusId = null);

        bool ShouldGenerateNewReference(NumberingSystem numberingSystem, bool doesStrOrOTMatchExistingAndOTIsNew, bool doesTransactionExist);

        BrokenRule GenerateReferenceNumberForProject(NumberingSystem numberingSystem, Facility facility, Guid projectId, long? projectDbId,
            out string sequenceNumber, out string reference);

        BrokenRule GenerateReferenceForOT(TransactionStatusBlockDetail transactionStatusBlockDetail, Facility facility, CompanyProfile customer,
            Employee salesPerson, Guid projectId, Guid orderTransactionId, string projectReference, long? dbId, ref string sequenceNumber,
            ref string reference, DateTime createdDate);

        string GenerateReferenceForStructure(NumberingSystem numberingSystem, Facility facility, CompanyProfile companyProfile, Employee salesPerson,
            Guid projectId, Guid orderTransactionId, Guid structureId, long? structureDbId, string projectReference, string orderTransactionReference,
            string structureCategoryAlias, out string incrementedPortionOfReference);

        BrokenRule GenerateReferenceNumberForGroup(NumberingSystem numberingSystem, Facility facility, CompanyProfile customer, Employee salesPerson,
            Guid projectId, Guid? orderTransactionId, Guid? structureId, string projectReference, string orderTransactionReference, string structureReference,
            bool reuseValue, ref string fullReferenceValue, ref string value);

        string GetGeneratedSequenceNumber(long orderTransactionDbId, Guid transactionStatusId);

        string GetGeneratedReferenceNumber(long orderTransactionDbId, Guid transactionStatusId);

        string GetSequenceNumber(Guid uniqueLevelId, long ownerDatabaseId, CategoryType categoryType);

        void CopyGeneratedSequenceCounter(Guid numberingSystemId, Guid fromOwnerId, Guid toOwnerId);

        void DeleteGeneratedSequenceCounterByOwner(Guid numberingSystemId, Guid ownerId);

        void HandleUnusedSequenceNumber(NumberingSystem numberingSystem, string sequenceNumber, string reference, Guid businessId, Guid facilityId,
            Guid? customerId, Guid? salesmanId, Guid projectId, Guid? orderTransactionId, Guid? structureId = null, long? databaseId = null, Guid? statusId = null);

        void HandleUnusedSequenceNumberForOT(TransactionStatusBlockDetail transactionStatusBlockDetail, string reference, string sequenceNumber,
            Guid businessId, Guid facilityId, Guid? customerId, Guid? salesPersonId, Guid projectId, Guid? orderTransactionId, long? databaseId,
            string businessCode, string facilityCode, string customerCode, string projectReference, string salesPersonAlias);

        void HandleUnusedReferenceNumber(string reference, NumberingSystem numberingSystem, Guid? orderTransactionId, Guid projectId,
            Guid? structureId = null, Guid? statusId = null);
    }
}
