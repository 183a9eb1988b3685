/*
 * Wraps an order transaction for the dialog, exposing its name and reference and generating the
 * reference from the numbering system tied to the chosen transaction status block detail. A saved
 * transaction (one with a DatabaseId) keeps the status detail it was given without generating
 * anything. A new transaction goes through the StatusDetail setter, which writes the status id,
 * switches the numbering system and generates a reference. Changes to Reference are pushed down so
 * child structure models regenerate theirs, and AdjustPercentage is copied to every child. Each
 * generation leaves a CancelSequenceNumber callback that hands the unused sequence number back to
 * the numbering system manager.
 */
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.Projects.UI.Dialogs
{
    public class OrderTransactionTractModel : TractReferenceModel
    {
        private readonly Facility _facility;
        private readonly Project _project;
        private readonly OrderTransaction _orderTransaction;

        private TransactionStatusBlockDetail _statusDetail;
        private NumberingSystem _numberingSystem;

        private decimal _adjustPercentage;

        public OrderTransactionTractModel(OrderTransaction orderTransaction, Project project, TransactionStatusBlockDetail statusDetail) : base(orderTransaction)
        {
            _orderTransaction = orderTransaction;
            _project = project;
            _facility = project.Facility;

            // A saved transaction keeps its stored reference, so the field is set directly and no
            // reference is generated; statusDetail must be non-null here because its
            // NumberingSystem is read at once.
            if (_orderTransaction.DatabaseId.HasValue)
            {
                _statusDetail = statusDetail;
                _numberingSystem = _statusDetail.NumberingSystem;
                OnPropertyChanged(() => IsReferenceReadOnly);
            }
            else
            {
                // A new transaction goes through the setter so that the status id, numbering
                // system and a fresh reference are all set up together.
                StatusDetail = statusDetail;
            }
        }

        public override string Name
        {
            get
            {
                return _orderTransaction.Name;
            }
            set
            {
                _orderTransaction.Name = value;
                OnPropertyChanged("Name");
            }
        }

        public override string Reference
        {
            get
            {
                return _orderTransaction.Reference;
            }
            set
            {
                // The equality check stops child structures from regenerating their references
                // when the same value is assigned again.
                if (_orderTransaction.Reference != value)
                {
                    _orderTransaction.Reference = value;
                    // Structure references can embed the order transaction name portion, so each
                    // StructureTractModel child rebuilds its reference from the new value.
                    UpdateChildModels<StructureTractModel>(x => x.RegenerateReferenceAfterPropertyChange(ApplicationSelectionListItemType.OrderTransactionNamePortion));
                    OnPropertyChanged("Reference");
                }
            }
        }

        protected override NumberingSystem NumberingSystem
        {
            get
            {
                return _numberingSystem;
            }
        }

        public override string TypeName
        {
            get
            {
                // Falls back to the base type name when no status detail, or no status on it, is
                // set.
                return _statusDetail?.TransactionStatus?.StatusName ?? base.TypeName;
            }
        }

        public override string ValidatorRulesPath
        {
            get
            {
                return "OrderTransaction.Reference";
            }
        }

        public decimal AdjustPercentage
        {
            get
            {
                return _adjustPercentage;
            }
            set
            {
                if (Set(ref _adjustPercentage, value))
                {
                    // The cast expects every child to be a StructureTractModel; a child of any
                    // other type would throw InvalidCastException.
                    foreach (StructureTractModel strTractModel in ChildModels)
                    {
                        strTractModel.AdjustPercentage = value;
                    }
                }
            }
        }

        internal TransactionStatusBlockDetail StatusDetail
        {
            get
            {
                return _statusDetail;
            }
            set
            {
                if (Set(ref _statusDetail, value))
                {
                    // The status id and numbering system are updated before GenerateReference, so
                    // any generation that reads NumberingSystem uses the new status's system.
                    _orderTransaction.TransactionStatusesId = _statusDetail.TransactionStatusId;
                    _numberingSystem = _statusDetail.NumberingSystem;
                    GenerateReference();

                    OnPropertyChanged(() => IsReferenceReadOnly);
                    OnPropertyChanged(() => IsGenerateReferenceEnabled);
                    OnPropertyChanged(() => TypeName);
                }
            }
        }

        internal override bool AutoGenerateReference()
        {
            // NumberingMethod.None means references are typed by hand, so nothing is generated and
            // false is returned.
            if (this.NumberingSystem.NumberingMethod != NumberingMethod.None)
            {
                CompanyProfile customer = ManagerBCMapper.Instance.GetManagerBC<CompanyProfileManagerBC, CompanyProfile>().Get(_orderTransaction.CustomerId);
                Employee salesPerson = ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>().Get(_orderTransaction.SalesPersonId);
                // The current status detail is copied into a local so the cancel callback releases
                // the number under the status that produced it, even if StatusDetail changes
                // later.
                var statusDetail = _statusDetail;
                string sequenceNumber = string.Empty;
                string reference = null;
                var nsmbc = ManagerBCMapper.Instance.GetManagerBC<NumberingSystemManagerBC, NumberingSystem>();
                // dbId is passed as null; the sequence number and reference come back through the
                // ref arguments.
                var brokenRule = nsmbc.GenerateReferenceForOT(
                    _statusDetail,
                    _facility,
                    customer,
                    salesPerson,
                    _project.Id,
                    _orderTransaction.Id,
                    _project.Reference,
                    dbId: null,
                    ref sequenceNumber,
                   ref reference,
                   _orderTransaction.CreatedDate);
                // A broken rule is only shown to the user; execution continues, and Reference is
                // set to whatever the call left in reference.
                if (brokenRule != null)
                {
                    NumberingSystemManagerBC.ShowErrorMessages(brokenRule, null);
                }
                // The callback reads the transaction's Reference and SequenceNumber when it runs,
                // not when it is created.
                CancelSequenceNumber = () =>
                {
                    nsmbc.HandleUnusedSequenceNumberForOT(
                        statusDetail,
                        _orderTransaction.Reference,
                        _orderTransaction.SequenceNumber,
                        _facility.Business.Id,
                        _facility.Id,
                        customer?.Id,
                        salesPerson?.Id,
                        _project.Id,
                        _orderTransaction.Id,
                        _orderTransaction.DatabaseId,
                        _facility.Business.BusinessID,
                        _facility.FacilityId,
                        customer?.CompanyId,
                        _project.Reference,
                        salesPerson?.Alias);
                    // Clearing the number and the callback makes the release run once only.
                    _orderTransaction.SequenceNumber = null;
                    CancelSequenceNumber = null;
                };
                // Assigning through the property, not the field, raises change notification and
                // makes child structures regenerate.
                Reference = reference;
                _orderTransaction.SequenceNumber = sequenceNumber;
                return true;
            }
            return false;
        }
    }
}
