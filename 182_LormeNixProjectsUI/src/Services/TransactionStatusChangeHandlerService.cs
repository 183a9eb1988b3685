/*
 * Moves an order transaction to a target status with versioning, win/loss structure handling, a
 * credit check, model and entity lock checks, reference numbering, auditing and tracking point
 * completion. The main HandleStatusChange overload creates a version copy, settles win/loss
 * dispositions and the credit check, then calls ChangeTransactionStatus, which assigns the new
 * status and reverts it if auditing, lock checks or numbering fail. The batch overload runs this
 * with showDialog false and saves every transaction; the id overload works on a clone and saves it
 * only on a true result. Each call reassigns the facility resolver on the shared audit manager.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.UI.Services;
using static LormeNix.Foundation.UI.Controls.MessageBoxEx;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.Reporting.UI.SelectionAPI;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Policies;
using Prism.Events;
using Resource = LormeNix.ProjectManagement.Resources.Resource;

namespace LormeNix.Projects.UI.Services
{
    public class TransactionStatusChangeHandlerService : ITransactionStatusChangeHandlerService
    {
        /// <summary>
        /// The same instance is handed to the delete and structure services in the constructor, so
        /// their audit entries go through the facility resolver set at the start of each status
        /// change.
        /// </summary>
        private readonly AuditManager _auditManager;
        private readonly IProjectTreeDeleteService _deleteService;
        private readonly ICommonDialogService _dialogService;
        private readonly IEntityCacheFactory _entityCacheFactory;
        private readonly IEventAggregator _eventAggregator;
        private readonly IInquiriesQuotesOrdersService _inquiriesQuotesOrdersService;
        private readonly ILockHelper _lockHelper;
        private readonly IManualAudit _manualAudit;
        private readonly IPolicyHelper _policyHelper;
        private readonly IPricingEngineFactory _pricingEngineFactory;
        private readonly ReportingContextBuilder _reportingContextBuilder;
        private readonly IReportingSelectionApi _reportingSelectionApi;
        private readonly IMinimalAuditStructureService _structureService;
        private readonly TrackingPointMessenger _trackingPointMessenger;
        private readonly ITransactionCommonService _transactionCommonService;

        private readonly ICompanyProfileBlockRelationManagerBC _companyProfileBlockRelationshipManagerBC;
        private readonly ICompanyProfileManagerBC _companyProfileManagerBC;
        private readonly IEmployeeManagerBC _employeeManagerBC;
        private readonly INumberingSystemManagerBC _numberingSystemManagerBC;
        private readonly IOrderTransactionManagerBC _orderTransactionManagerBC;
        private readonly IProjectManagerBC _projectManagerBC;
        private readonly ITrackingPointManagerBC _trackingPointManagerBC;
        private readonly ITransactionStatusBlockDetailManagerBC _transactionStatusBlockDetailManagerBC;
        private readonly ITransactionStatusManagerBC _transactionStatusManagerBC;
        private readonly IStructureManagerBC _structureManagerBC;

        /// <summary>
        /// Beyond storing each dependency, the constructor changes two of them: the injected delete
        /// and structure service instances are tied to this service's audit manager from here on.
        /// </summary>
        public TransactionStatusChangeHandlerService(AuditManager                            auditManager,
                                                     IProjectTreeDeleteService               deleteService,
                                                     ICommonDialogService                    dialogService,
                                                     IEntityCacheFactory                     entityCacheFactory,
                                                     IEventAggregator                        eventAggregator,
                                                     IInquiriesQuotesOrdersService           inquiriesQuotesOrdersService,
                                                     ILockHelper                             lockHelper,
                                                     IManualAudit                            manualAudit,
                                                     IPolicyHelper                           policyHelper,
                                                     IPricingEngineFactory                   pricingEngineFactory,
                                                     ReportingContextBuilder       reportingContextBuilder,
                                                     IReportingSelectionApi                  reportingSelectionApi,
                                                     IMinimalAuditStructureService           structureService,
                                                     TrackingPointMessenger        trackingPointMessenger,
                                                     ITransactionCommonService               transactionCommonService,
                                                     ICompanyProfileBlockRelationManagerBC   companyProfileBlockRelationshipManagerBC,
                                                     ICompanyProfileManagerBC                companyProfileManagerBC,
                                                     IEmployeeManagerBC                      employeeManagerBC,
                                                     INumberingSystemManagerBC               numberingSystemManagerBC,
                                                     IOrderTransactionManagerBC              orderTransactionManagerBC,
                                                     IProjectManagerBC                       projectManagerBC,
                                                     IStructureManagerBC                     structureManagerBC,
                                                     ITrackingPointManagerBC                 trackingPointManagerBC,
                                                     ITransactionStatusBlockDetailManagerBC  transactionStatusBlockDetailManagerBC,
                                                     ITransactionStatusManagerBC             transactionStatusManagerBC)
        {
            _auditManager = auditManager;

            _deleteService = deleteService;
            // Deletions of win/loss structures later in HandleStatusChange are audited through
            // this manager and a new StructureWrapper created here.
            _deleteService.AuditManager = auditManager;
            _deleteService.AuditDeleteOperationWrapper = new StructureWrapper();

            _dialogService = dialogService;
            _entityCacheFactory = entityCacheFactory;
            _eventAggregator = eventAggregator;
            _inquiriesQuotesOrdersService = inquiriesQuotesOrdersService;
            _lockHelper = lockHelper;
            _manualAudit = manualAudit;
            _policyHelper = policyHelper;
            _pricingEngineFactory = pricingEngineFactory;
            _reportingContextBuilder = reportingContextBuilder;
            _reportingSelectionApi = reportingSelectionApi;
            _structureService = structureService;
            // HandleStatusChange sets the facility resolver through
            // _structureService.AuditManager, which is this same instance because of this
            // assignment.
            _structureService.AuditManager = _auditManager;
            _trackingPointMessenger = trackingPointMessenger;
            _transactionCommonService = transactionCommonService;

            _companyProfileBlockRelationshipManagerBC = companyProfileBlockRelationshipManagerBC;
            _companyProfileManagerBC = companyProfileManagerBC;
            _employeeManagerBC = employeeManagerBC;
            _numberingSystemManagerBC = numberingSystemManagerBC;
            _orderTransactionManagerBC = orderTransactionManagerBC;
            _projectManagerBC = projectManagerBC;
            _structureManagerBC = structureManagerBC;
            _trackingPointManagerBC = trackingPointManagerBC;
            _transactionStatusBlockDetailManagerBC = transactionStatusBlockDetailManagerBC;
            _transactionStatusManagerBC = transactionStatusManagerBC;
        }

        /// <summary>
        /// Applies one target status to several transactions without the win/loss dialog or the
        /// credit check; questions and messages from versioning, model locks and entity locks can
        /// still appear. The boolean result of each change is ignored: every transaction is saved,
        /// with or without its new status.
        /// </summary>
        public void HandleStatusChange(Project project, IEnumerable<OrderTransaction> orderTransactions, Guid transactionStatusId, Guid shellId)
        {
            foreach (OrderTransaction orderTransaction in orderTransactions)
            {
                // Shallow-loaded transactions are fully loaded first, since the status change
                // walks their structures.
                _orderTransactionManagerBC.RealizeShallowLoadedOrderTransaction(orderTransaction);
                HandleStatusChange(project, orderTransaction, transactionStatusId, shellId, false);
                // The stored timestamp is fetched again after the status change so that Update is
                // sent with the value now in the store.
                orderTransaction.TimeStamp = _orderTransactionManagerBC.UpdateTransactionTimeStamp(orderTransaction.Id).Value;;
                _orderTransactionManagerBC.Update(orderTransaction);
            }
        }

        /// <summary>
        /// Returns true when the transaction already has the target status (nothing is done) or
        /// when the change succeeded; false when the win/loss dialog declines, the credit check
        /// fails or ChangeTransactionStatus fails. The transaction is modified in place and not
        /// saved here; callers decide whether to call Update. With showDialog false the win/loss
        /// dialog is replaced by giving every structure the Structure disposition, and the credit
        /// check is skipped.
        /// </summary>
        public bool HandleStatusChange(Project project, OrderTransaction orderTransaction, Guid transactionStatusId, Guid shellId, bool showDialog = true)
        {
            bool changeTransactionStatus = true;
            // The resolver lives on the audit manager shared with this service's collaborators, so
            // every audit made during this call reports the transaction's design facility; the
            // next call overwrites it.
            _structureService.AuditManager.Auditor.FacilityIdResolver.ResolveFacilityIdDelegate = () => orderTransaction.DesignFacilityId;

            if (orderTransaction.TransactionStatusesId != transactionStatusId)
            {
                //Must happen before CreateVersionWhenStatusChanged, so copied transactions retain TP data
                _trackingPointManagerBC.RefreshTrackingPoints(orderTransaction);

                // The current status, not the target one, supplies the CreateVersion flag; the
                // block detail describes the target status as configured for the project's
                // facility.
                TransactionStatus transactionStatus = _transactionStatusManagerBC.Get(orderTransaction.TransactionStatusesId);
                TransactionStatusBlockDetail newTransactionBlockDetail = _transactionStatusBlockDetailManagerBC.GetTransactionStatusBlockDetail(transactionStatusId, project.FacilityId);

                (OrderTransaction HistoricalVersionCreatedFromWinlossStatus, OrderTransaction versionForStatusChange, bool createVersion) =
                    CreateVersionWhenStatusChanged(orderTransaction, transactionStatus.CreateVersion, newTransactionBlockDetail, out IDictionary<Guid, Guid> mappedIds);

                // Starts empty so that, when the target status is not win/loss, no structures are
                // deleted after the change.
                List<Structure> deletedStructRevUps = new List<Structure>();
                if (newTransactionBlockDetail.IsWinLoss)
                {
                    if (showDialog)
                    {
                        // A false dialog result stops the change; the dialog also reports which
                        // structures to delete once the change succeeds.
                        changeTransactionStatus = _transactionCommonService.ShowWinLossDialog(orderTransaction, versionForStatusChange, mappedIds, out deletedStructRevUps);
                    }
                    else
                    {
                        foreach (Structure structure in orderTransaction.Structures)
                        {
                            //Set audit description for orders created from quote revision structures - they are missing it
                            if (string.IsNullOrWhiteSpace(structure.AuditDescription))
                            {
                                _structureManagerBC.UpdateAuditDescription(structure, orderTransaction.Reference);
                            }

                            //Structures go along with the order if no dialog is shown and the order type is different from the transaction type
                            structure.OrderDisposition = StructureOrderDispositionType.Structure;
                        }
                        //Need to do this to set order disposition on the otVersionForStatusChange - Similar to ShowWinLossDialog behavior
                        deletedStructRevUps = _structureService.UpdateOrderDisposition(versionForStatusChange, orderTransaction, mappedIds);
                    }
                }

                // The credit check runs only for interactive changes that are still going ahead,
                // and only the first broken rule is shown to the user.
                if (showDialog && changeTransactionStatus)
                {
                    CompanyProfile customer = _companyProfileManagerBC.Get(orderTransaction.CustomerId);
                    CompanyProfileBlockRelation companyProfileBlockRelation = _companyProfileBlockRelationshipManagerBC.GetCompanyProfileBlockRelation(customer, project.Facility);
                    List<BrokenRule> brokenRules = new List<BrokenRule>();
                    // When the customer has no block relation for the facility, null block details
                    // are passed on to the check.
                    _inquiriesQuotesOrdersService.CheckCustomerCreditLimit(brokenRules, companyProfileBlockRelation?.CompanyProfileBlockDetails, newTransactionBlockDetail);
                   
                    if (brokenRules.Any())
                    {
                        _dialogService.ShowErrorMessage(brokenRules.First().MessageOrMessageID);
                        changeTransactionStatus = false;
                    }
                }

                // Short-circuits: once the change is refused, ChangeTransactionStatus is not
                // called, so the status id, reference number and locks are left untouched.
                changeTransactionStatus = changeTransactionStatus && ChangeTransactionStatus(project, orderTransaction, newTransactionBlockDetail, shellId);

                if (changeTransactionStatus)
                {
                    // createVersion is the current status's CreateVersion flag, possibly
                    // overridden by the overwrite answer in CreateVersionWhenStatusChanged. When
                    // true, the version copy is processed together with the existing same-status
                    // version (null if none), status triggers run, and win/loss deletions and
                    // disposition auditing follow; when false only the tracking points for the new
                    // status are completed.
                    if (createVersion)
                    {
                        _transactionCommonService.ProcessOrderTransactionStatusChange(orderTransaction, HistoricalVersionCreatedFromWinlossStatus, versionForStatusChange, project.Facility, mappedIds);
                        ProcessStatusChangeTriggers(orderTransaction);

                        // Each structure chosen for deletion is deleted in the context of this
                        // transaction and shell, after the version has been processed.
                        if (deletedStructRevUps.Any())
                        {
                            deletedStructRevUps.ForEach(x => _deleteService.Delete(x, orderTransaction, shellId, true));
                        }

                        if (newTransactionBlockDetail.IsWinLoss)
                        {
                            // Auditing the dispositions comes after the deletions, on the version
                            // copy whose dispositions were set by the dialog or by
                            // UpdateOrderDisposition.
                            _structureService.AuditStructureOrderDisposition(versionForStatusChange);
                        }
                    }
                    else
                    {
                        // ProcessStatusChangeTriggers also completes tracking points, so both
                        // branches complete them once.
                        CompleteTrackingPointsForTransactionStatus(orderTransaction);
                    }
                }
            }

            return changeTransactionStatus;
        }

        /// <summary>
        /// Loads the project and transaction by id and works on the result of Clone rather than on
        /// the loaded instance. Update also runs when the transaction already had the target
        /// status, since HandleStatusChange returns true then.
        /// </summary>
        public void HandleStatusChange(Guid orderTransactionId, long orderTransactionDatabaseId, Guid transactionStatusId, Guid shellId)
        {
            Project project = _projectManagerBC.GetProjectByOrderTransactionId(orderTransactionId, orderTransactionDatabaseId);
            var orderTransactionClone = _orderTransactionManagerBC.GetShallowOrderTransactionIfNotFromCache(orderTransactionId, orderTransactionDatabaseId).Clone() as OrderTransaction;

            if (HandleStatusChange(project, orderTransactionClone, transactionStatusId, shellId))
            {
                _orderTransactionManagerBC.Update(orderTransactionClone);
            }
        }

        /// <summary>
        /// Assigns the target status, then lets the manual audit decide whether to proceed, so the
        /// audit runs with the new status id in place. For non-exception statuses it also needs the
        /// model-path warning accepted, no blocking entity locks and a reference number. On any
        /// failure the previous status id is restored and false is returned; on success a
        /// price-locked status also locks the price.
        /// </summary>
        private bool ChangeTransactionStatus(Project project, OrderTransaction orderTransaction, TransactionStatusBlockDetail transactionStatusBlockDetail, Guid shellId)
        {
            List<EntityLock> entityLocks = null;
            // Captured before SetOTReferenceNumber may overwrite Reference, so child references
            // can be updated from the old value.
            string referenceNumber = orderTransaction.Reference;
            Guid previousTransactionStatusId = orderTransaction.TransactionStatusesId;
            orderTransaction.TransactionStatusesId = transactionStatusBlockDetail.TransactionStatusId;
            bool changeStatus = _manualAudit.PerformManualAudit(_auditManager);

            // Exception statuses skip the model-path, lock and numbering steps; only the audit
            // result decides.
            if (changeStatus && !transactionStatusBlockDetail.IsException)
            {
                // If the user declines the model warning, CheckEntityLocks is not called and
                // entityLocks stays null; locksChecked is then false and nothing is released.
                bool locksChecked = CheckIfStatusChangeEffectsModelPath(orderTransaction)
                                    && CheckEntityLocks(orderTransaction, shellId, out entityLocks);
                changeStatus = locksChecked && SetOTReferenceNumber(project, orderTransaction, transactionStatusBlockDetail);

                if (changeStatus)
                {
                    _transactionCommonService.UpdateTransactionChildReferences(orderTransaction, referenceNumber);
                }

                if (locksChecked)
                {
                    // Locks returned by a passing lock check are released whether or not the
                    // reference numbering succeeds.
                    _policyHelper.ReleaseEntityLocks(entityLocks);
                }
            }

            // Example: going from status A towards B, if the lock check fails the id written above
            // is reset to A and false is returned, which also stops the post-change steps in
            // HandleStatusChange.
            if (!changeStatus)
            {
                orderTransaction.TransactionStatusesId = previousTransactionStatusId;
            }

            // The price lock applies only when the status change succeeded.
            if (changeStatus && transactionStatusBlockDetail.IsLockedPrice)
            {
                orderTransaction.SetPriceLock(true);
            }

            return changeStatus;
        }

        /// <summary>
        /// Returns true when nothing blocks the change, false after informing the user. Since
        /// &amp;&amp; binds tighter than ||, the test is: some child group is locked by another
        /// entity, or the transaction has a lock whose owner is not the current user; a null lock
        /// means unlocked. The child-group check is the left operand, so it always runs and always
        /// assigns entityLocks.
        /// </summary>
        private bool CheckEntityLocks(OrderTransaction orderTransaction, Guid shellId, out List<EntityLock> entityLocks)
        {
            bool locksFound = true;

            EntityLock orderTransactionLock = _lockHelper.GetEntityLock(orderTransaction.Id);

            if (_policyHelper.AreAnyChildGroupsLockedByOtherEntities(orderTransaction.DatabaseId.Value, shellId, out entityLocks)
                || orderTransactionLock != null && !orderTransactionLock.IsLockOwnerCurrentUser)
            {
                _dialogService.ShowInformationMessage(Resource.TransactionStatus_EntityLockMessage);
                locksFound = false;
            }

            return locksFound;
        }

        /// <summary>
        /// Returns false only when the transaction's reference appears in a structure's model path,
        /// model lock results exist, and the user answers No to the warning listing them; any other
        /// answer lets the change proceed.
        /// </summary>
        private bool CheckIfStatusChangeEffectsModelPath(OrderTransaction orderTransaction)
        {
            bool allowStatusChange = true;

            bool doesStatusChangeEffectModelPath = DoesStatusChangeEffectModelPath(orderTransaction);
            // The query is lazy: Any below runs it, and the Select runs it again to build the
            // message list, calling GetModelPath and GetModelLockStatus once more per structure.
            IEnumerable<BrokenRule> modelLockResults = GetModelLockResults(orderTransaction);

            if (modelLockResults.Any() && doesStatusChangeEffectModelPath)
            {
                ResultValue resultValue = _dialogService.ShowWarningMessages(Resource.OrderTransaction_StatusChangeWarning,
                                                                             string.Empty,
                                                                             modelLockResults.Select(br => br.ErrorMessage).ToList());
                if (resultValue == ResultValue.No)
                {
                    allowStatusChange = false;
                }
            }

            return allowStatusChange;
        }

        /// <summary>
        /// Looks for a stored version of this transaction in its current status. If one exists and
        /// the target is not an exception status, the user is asked whether to overwrite: Yes
        /// forces createVersion true even when the current status's flag was false; No, Maybe and
        /// Cancel force it false. Otherwise the incoming flag is returned unchanged. A new version
        /// copy and its id map are created in every case, and the found version, or null, is
        /// returned as the historical version.
        /// </summary>
        private (OrderTransaction HistoricalVersionCreatedFromWinlossStatus, OrderTransaction versionForStatusChange, bool createVersion) CreateVersionWhenStatusChanged(OrderTransaction orderTransaction, bool createVersion, TransactionStatusBlockDetail newTransactionBlockDetail, out IDictionary<Guid, Guid> mappedIds)
        {
            OrderTransaction existingVersion = null;
            OrderTransaction versionForStatusChange;
            mappedIds = null;
            (long? IdOfVersionOfSameStatusIfExists, SqlBinary existingVersionTimestamp) = GetIdOfVersionOfSameStatusIfExists(orderTransaction);

            ///Winloss Variable Naming
            ///Historical Version: Generated at winloss. This is a copy of the order/quote before it it accepted, rejected, etc.
            ///Version For Status Change: This is a copy of the transaction in the new copy status.
            ///For Example, if the user transitions an order from Pending to Approved, and chooses to keep the structures on the order: 
            ///                 The Original order (Pre Status Change, approved status) becomes the historical copy.
            ///                 The new verison transitions into an Approved status, and will contain any changes the user has made.
            if (IdOfVersionOfSameStatusIfExists != null)
            {
                // A version of the same status already exists
                existingVersion = _orderTransactionManagerBC.Get(Guid.Empty, IdOfVersionOfSameStatusIfExists.Value);
                existingVersion.TimeStamp = existingVersionTimestamp;

                if (!newTransactionBlockDetail.IsException)
                {
                    // Any answer not listed leaves createVersion at the current status's flag.
                    switch (_dialogService.ShowQuestionMessage(LormeNix.Fusion.Resources.Resource.Versioning_Overwrite_Warning))
                    {
                        case ResultValue.Yes:
                            createVersion = true;
                            break;
                        case ResultValue.No:
                        case ResultValue.Maybe:
                        case ResultValue.Cancel:
                            createVersion = false;
                            break;
                    }
                }
            }

            // Created whether or not createVersion ends up true; the id map filled here is what
            // the win/loss handling and ProcessOrderTransactionStatusChange receive.
            versionForStatusChange = _orderTransactionManagerBC.CreateTransactionVersion(orderTransaction, out mappedIds);
            return (existingVersion, versionForStatusChange, createVersion);
        }

        /// <summary>
        /// A plain substring test: a reference of "Q100" also matches a path containing "Q1001".
        /// Every structure needs a DatabaseId for GetModelPath.
        /// </summary>
        private bool DoesStatusChangeEffectModelPath(OrderTransaction orderTransaction)
        {
            return orderTransaction.Structures.Any(s => GetModelPath(s).Contains(orderTransaction.Reference));
        }

        /// <summary>
        /// Converts the manager's Tuple result into a nullable id: a null tuple gives a null id and
        /// a null timestamp, meaning no version with the current status exists.
        /// </summary>
        private (long? Id, SqlBinary TimeStamp) GetIdOfVersionOfSameStatusIfExists(OrderTransaction orderTransaction)
        {
            Tuple<long, SqlBinary> idAndTimestamp = _orderTransactionManagerBC.GetIdOfVersionOfSameStatusIfExists(orderTransaction.DatabaseId.Value, orderTransaction.TransactionStatusesId);
            long? existingVersionId = default;
            SqlBinary existingVersionTimestamp = null;

            if (idAndTimestamp != null)
            {
                (existingVersionId, existingVersionTimestamp) = idAndTimestamp;
            }

            return (existingVersionId, existingVersionTimestamp);
        }

        /// <summary>
        /// Flattens the broken rules of every structure into one lazy sequence; nothing is queried
        /// until it is enumerated.
        /// </summary>
        private IEnumerable<BrokenRule> GetModelLockResults(OrderTransaction orderTransaction)
        {
            return orderTransaction.Structures.SelectMany(s => _structureService.GetModelLockStatus(GetModelPath(s), s.JobNumber, false)).AsEnumerable();
        }

        /// <summary>
        /// The structure's DatabaseId must have a value, or .Value throws before the model lookup.
        /// </summary>
        private string GetModelPath(Structure structure)
        {
            return ModelRetrievalAPI.GetModelPathByOwnerId(structure.DatabaseId.Value).FilePath;
        }

        /// <summary>
        /// Auto numbering: the reference is generated outright, the sequence number comes back
        /// through the ref argument, and success means a non-null reference.
        /// </summary>
        private (string, string, bool) GetReferenceNumberAuto(Project project, OrderTransaction orderTransaction, CompanyProfile customer, Employee salesPerson, TransactionStatusBlockDetail transactionStatusBlockDetail)
        {
            string localSequenceNumber = string.Empty;
            string localReferenceNumber = _inquiriesQuotesOrdersService.GenerateReferenceForOT(transactionStatusBlockDetail, project.Facility, customer, salesPerson, project.Id, orderTransaction.Id, orderTransaction.DatabaseId, project.Reference, ref localSequenceNumber, orderTransaction.CreatedDate);
            return (localReferenceNumber, localSequenceNumber, localReferenceNumber != null);
        }

        /// <summary>
        /// For AutoWithOverride a generated reference and sequence number are produced first and
        /// the reference is passed to the prompt by ref, which may change it; for other methods the
        /// prompt starts from an empty reference and the sequence number stays empty. Success
        /// requires the prompt to return true; false or null counts as a refusal.
        /// </summary>
        private (string, string, bool) GetReferenceNumberNotAuto(Project project, OrderTransaction orderTransaction, NumberingMethod numberingMethod, CompanyProfile customer, Employee salesPerson, TransactionStatusBlockDetail transactionStatusBlockDetail)
        {
            string localReferenceNumber = string.Empty;
            string localSequenceNumber = string.Empty;
            if (numberingMethod == NumberingMethod.AutoWithOverride)
            {
                localReferenceNumber = _inquiriesQuotesOrdersService.GenerateReferenceForOT(transactionStatusBlockDetail, project.Facility, customer, salesPerson, project.Id, orderTransaction.Id, orderTransaction.DatabaseId, project.Reference, ref localSequenceNumber, orderTransaction.CreatedDate);
            }

            bool showOverrideNumberingForm = false;
            bool? result = _inquiriesQuotesOrdersService.ShowOTReferencePromptDialogAndRemoveUnused(orderTransaction, project, transactionStatusBlockDetail, ref localReferenceNumber,
                                                                                                                        ref showOverrideNumberingForm);
            return (localReferenceNumber, localSequenceNumber, result.HasValue && result.Value);
        }

        /// <summary>
        /// Realizes the cached entity for this id before the tracking points and status triggers
        /// run.
        /// </summary>
        private void ProcessStatusChangeTriggers(OrderTransaction orderTransaction)
        {
            OrderTransaction orderTransactionEntity = (OrderTransaction)_entityCacheFactory.GetCache<OrderTransaction>().GetValue(orderTransaction.Id);
            _orderTransactionManagerBC.RealizeShallowLoadedOrderTransaction(orderTransactionEntity);

            // Vendor Tp needs to be completed before any reporting jobs are triggered
            CompleteTrackingPointsForTransactionStatus(orderTransaction);

            _orderTransactionManagerBC.ProcessOrderTransactionStatusTriggers(orderTransaction, _reportingSelectionApi, _reportingContextBuilder, _eventAggregator);
        }

        /// <summary>
        /// A pricing engine is built for this transaction on each call and handed to tracking point
        /// completion along with the messenger and reporting objects.
        /// </summary>
        private void CompleteTrackingPointsForTransactionStatus(OrderTransaction orderTransaction)
        {
            IPricingEngine pricingEngine = _pricingEngineFactory.CreatePricingEngine(orderTransaction);
            _trackingPointManagerBC.FindAndCompleteTrackingPointsForTransactionStatus(_trackingPointMessenger, orderTransaction, _reportingSelectionApi, _reportingContextBuilder, pricingEngine);
        }

        /// <summary>
        /// Reuses a reference already generated for this transaction and target status, leaving
        /// SequenceNumber as it is; otherwise Auto numbering generates one directly and every other
        /// method goes through the prompt. Reference and SequenceNumber change only on success, and
        /// a false result makes ChangeTransactionStatus restore the previous status.
        /// </summary>
        private bool SetOTReferenceNumber(Project project, OrderTransaction orderTransaction, TransactionStatusBlockDetail transactionStatusBlockDetail)
        {
            bool gotReferenceNumber = true;
            string referenceNumber;
            string sequenceNumber = orderTransaction.SequenceNumber;
            referenceNumber = _numberingSystemManagerBC.GetGeneratedReferenceNumber(orderTransaction.DatabaseId.Value, transactionStatusBlockDetail.TransactionStatus.Id);

            // A whitespace-only stored reference counts as none, so numbering runs again.
            if (!string.IsNullOrWhiteSpace(referenceNumber))
            {
                orderTransaction.Reference = referenceNumber;
                return true;
            }

            CompanyProfile customer = _companyProfileManagerBC.Get(orderTransaction.CustomerId);
            Employee salesPerson = _employeeManagerBC.Get(orderTransaction.SalesPersonId);
            NumberingMethod numberingMethod = transactionStatusBlockDetail.NumberingSystem.NumberingMethod;

            switch (numberingMethod)
            {
                case NumberingMethod.Auto:
                    (referenceNumber, sequenceNumber, gotReferenceNumber) = GetReferenceNumberAuto(project, orderTransaction, customer, salesPerson, transactionStatusBlockDetail);
                    break;
                default:
                    (referenceNumber, sequenceNumber, gotReferenceNumber) = GetReferenceNumberNotAuto(project, orderTransaction, numberingMethod, customer, salesPerson, transactionStatusBlockDetail);
                    break;
            }

            if (gotReferenceNumber)
            {
                orderTransaction.Reference = referenceNumber;
                orderTransaction.SequenceNumber = sequenceNumber;
            }

            return gotReferenceNumber;
        }
    }
}
