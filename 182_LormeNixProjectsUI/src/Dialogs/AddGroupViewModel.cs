/*
 * Backs the dialog for creating a group. Initialize works out the group's context from its type:
 * it loads any project, structure or order transaction not already set, picks a caption, and picks
 * the numbering system for that type's reference category. The generate-reference button shows
 * only when that system numbers sequentially by selection. Generating a reference, or typing a new
 * one through GroupReference, first releases the current reference to the numbering system
 * manager. Cancel and the X button hand the reference and sequence number back unless
 * ShouldCancelGroupReference is false. Supplier groups skip all generation and release.
 */
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using Prism.Commands;
using Prism.Events;
using System;
using System.Windows.Input;
using System.Windows.Threading;

namespace LormeNix.Projects.UI.Dialogs
{
    public class AddGroupViewModel : ValidatableViewModel
    {
        #region Constructors

        /// <summary>
        /// Generation is gated by CanGenerateReference. The Cancel, X-button and Ok commands have
        /// no gate and can always run.
        /// </summary>
        public AddGroupViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;

            _generateReferenceCommand = new DelegateCommand(GenerateReference, CanGenerateReference);
            _cancelCommand = new DelegateCommand(Cancel);
            _xButtonClickedCommand = new DelegateCommand(XButtonClicked);
            _okCommand = new DelegateCommand(Ok);
        }

        #endregion

        #region Public Properties

        public string Caption
        {
            get
            {
                return _caption;
            }
        }

        public string ExtendedCaption
        {
            get
            {
                return _extendedCaption;
            }
        }

        /// <summary>
        /// True only after Initialize received a non-blank caption argument. Until then
        /// _extendedCaption stays null.
        /// </summary>
        public bool HasExtendedCaption
        {
            get
            {
                return !string.IsNullOrWhiteSpace(_extendedCaption);
            }
        }

        public Group Group
        {
            get
            {
                return _group;
            }
        }

        /// <summary>
        /// GenerateReference fills this through a ref argument. CancelChanges later passes it to
        /// HandleUnusedSequenceNumber. The setter raises no change notification.
        /// </summary>
        public string SequenceNumber
        {
            get
            {
                return _sequenceNumber;
            }
            set
            {
                _sequenceNumber = value;
            }
        }

        /// <summary>
        /// If this is set before Initialize, Initialize keeps it and skips its own lookup of the
        /// structure. The same holds for OrderTransaction and Project below.
        /// </summary>
        public Structure Structure
        {
            get
            {
                return _structure;
            }
            set
            {
                _structure = value;
            }
        }

        public OrderTransaction OrderTransaction
        {
            get
            {
                return _orderTransaction;
            }
            set
            {
                _orderTransaction = value;
            }
        }

        public Project Project
        {
            get
            {
                return _project;
            }
            set
            {
                _project = value;
            }
        }

        public NumberingSystem NumberingSystem
        {
            get
            {
                return _numberingSystem;
            }
        }

        public bool IsGenerateReferenceButtonVisible
        {
            get
            {
                return _isGenerateReferenceButtonVisible;
            }
            // Goes through Set so the view is notified when Initialize shows or hides the button.
            private set
            {
                Set(ref _isGenerateReferenceButtonVisible, value);
            }
        }

        /// <summary>
        /// Defaults to true. When false, CancelChanges leaves the reference in place instead of
        /// handing it back to the numbering system manager.
        /// </summary>
        public bool ShouldCancelGroupReference
        {
            get
            {
                return _shouldCancelGroupReference;
            }
            set
            {
                _shouldCancelGroupReference = value;
            }
        }

        /// <summary>
        /// Reads and writes the group's own Reference, so Initialize must have stored a non-null
        /// group first.
        /// </summary>
        public string GroupReference
        {
            get
            {
                return _group.Reference;
            }
            set
            {
                if (_group.Reference != value)
                {
                    // Runs before the overwrite because HandleUnusedReferenceNumber reads the old
                    // _group.Reference. Swapping the two steps would release the new value
                    // instead. The setter itself raises no change notification.
                    HandleUnusedReferenceNumber();

                    _group.Reference = value;
                }
            }
        }

        public ICommand GenerateReferenceCommand
        {
            get
            {
                return _generateReferenceCommand;
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand;
            }
        }

        public ICommand XButtonClickedCommand
        {
            get
            {
                return _xButtonClickedCommand;
            }
        }

        public ICommand OkCommand
        {
            get
            {
                return _okCommand;
            }
        }

        #endregion

        #region Private Members

        private readonly IEventAggregator _eventAggregator;
        private Group _group;
        private string _caption;
        private string _extendedCaption;
        private string _sequenceNumber;
        private Structure _structure;
        private OrderTransaction _orderTransaction;

        private Project _project;
        private NumberingSystem _numberingSystem;

        private bool _isGenerateReferenceButtonVisible;
        /// <summary>
        /// Set once GenerateReference runs and never reset, so the generate command is enabled at
        /// most once per dialog.
        /// </summary>
        private bool _hasReferenceAutoGenerated;
        private bool _shouldCancelGroupReference = true;

        private readonly DelegateCommand _generateReferenceCommand;
        private readonly DelegateCommand _cancelCommand;
        private readonly DelegateCommand _xButtonClickedCommand;
        private readonly DelegateCommand _okCommand;
        #endregion

        /// <summary>
        /// A null group returns at once, leaving the caption and numbering system null. A blank
        /// caption argument leaves the extended caption unset.
        /// </summary>
        public void Initialize(Group group, string caption = "")
        {
            _group = group;
            if (_group == null)
            {
                return;
            }

            var managerCBusinessManagerBC = ManagerBCMapper.Instance.GetManagerBC<NumberingSystemManagerBC, NumberingSystem>();
            var orderTransactionManagerBC = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
            var projectManagerBC = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>();
            var structureManagerBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();

            // Each branch sets the caption and fills only the context still null. Project-level
            // types load the project by the group's container id. Structure-level types go
            // structure, then order transaction, then project. Invoice and supplier groups load
            // the order transaction, then the project. The numbering system comes from the
            // project's facility for the branch's reference category, and is skipped when no
            // project was found.
            if (_group.GroupType == GroupType.ProjectDeliveryGroup)
            {
                _caption = Resource.CreateGroup_ProjectDelivery;
                if (_project == null)
                {
                    _project = projectManagerBC.Get(_group.GroupContainerId);
                }

                if (_project != null)
                {
                    _numberingSystem = managerCBusinessManagerBC.GetNumberingSystemUsedForGeneratingReference(_project.Facility, CategoryType.ProjectDeliveryReference);
                }
            }
            else if (_group.GroupType == GroupType.StructureDeliveryGroup)
            {
                _caption = Resource.CreateGroup_StructureDelivery;
                if (_structure == null)
                {
                    _structure = structureManagerBC.Get(_group.GroupContainerId);
                }

                if (_orderTransaction == null)
                {
                    _orderTransaction = StructureManagerBC.GetOrderTransaction(_structure);
                }

                if (_project == null)
                {
                    _project = projectManagerBC.GetProjectByOrderTransaction(_orderTransaction);
                }

                if (_project != null)
                {
                    _numberingSystem = managerCBusinessManagerBC.GetNumberingSystemUsedForGeneratingReference(_project.Facility, CategoryType.StructureDeliveryReference);
                }
            }
            else if (_group.GroupType == GroupType.ProjectProductionGroup)
            {
                _caption = Resource.CreateGroup_ProjectProduction;
                if (_project == null)
                {
                    _project = projectManagerBC.Get(_group.GroupContainerId);
                }

                if (_project != null)
                {
                    _numberingSystem = managerCBusinessManagerBC.GetNumberingSystemUsedForGeneratingReference(_project.Facility, CategoryType.ProjectProductionReference);
                }
            }
            else if (_group.GroupType == GroupType.StructureProductionGroup)
            {
                _caption = Resource.CreateGroup_StructureProduction;
                if (_structure == null)
                {
                    _structure = structureManagerBC.Get(_group.GroupContainerId);
                }

                if (_orderTransaction == null)
                {
                    _orderTransaction = StructureManagerBC.GetOrderTransaction(_structure);
                }

                if (_project == null)
                {
                    _project = projectManagerBC.GetProjectByOrderTransaction(_orderTransaction);
                }

                if (_project != null)
                {
                    _numberingSystem = managerCBusinessManagerBC.GetNumberingSystemUsedForGeneratingReference(_project.Facility, CategoryType.StructureProductionReference);
                }
            }
            else if (_group.GroupType == GroupType.BandingPack)
            {
                _caption = Resource.CreateGroup_BandingPack;
                if (_structure == null)
                {
                    // Banding packs look the structure up in the entity cache by container id
                    // rather than asking the structure manager.
                    var cache = EntityCacheFactory.Instance.GetCache<Structure>();
                    _structure = cache.GetValue(_group.GroupContainerId);
                    if (_structure == null)
                    {
                        // When the cache has no structure under the group's own container id, the
                        // parent group is taken as a StructureDeliveryGroup. Its ContainerId is
                        // then used for a second cache lookup.
                        var structureDeliveryGroup = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>().GetParent(_group) as StructureDeliveryGroup;
                        _structure = cache.GetValue(structureDeliveryGroup.ContainerId);
                    }

                }

                if (_orderTransaction == null)
                {
                    _orderTransaction = StructureManagerBC.GetOrderTransaction(_structure);
                }

                if (_project == null)
                {
                    _project = projectManagerBC.GetProjectByOrderTransaction(_orderTransaction);
                }

                if (_project != null)
                {
                    _numberingSystem = managerCBusinessManagerBC.GetNumberingSystemUsedForGeneratingReference(_project.Facility, CategoryType.BandingReference);
                }
            }
            else if (_group.GroupType == GroupType.InvoiceGroup)
            {
                _caption = Resource.CreateGroup_InvoiceGroup;
                if (_orderTransaction == null)
                {
                    _orderTransaction = orderTransactionManagerBC.Get(_group.GroupContainerId);
                }

                if (_project == null)
                {
                    _project = projectManagerBC.GetProjectByOrderTransaction(_orderTransaction);
                }

                if (_project != null)
                {
                    _numberingSystem = managerCBusinessManagerBC.GetNumberingSystemUsedForGeneratingReference(_project.Facility, CategoryType.InvoiceReference);
                }
            }
            else if (_group.GroupType == GroupType.SupplierGroup)
            {
                _caption = Resource.CreateGroup_SupplierGroup;
                if (_orderTransaction == null)
                {
                    _orderTransaction = orderTransactionManagerBC.Get(_group.GroupContainerId);
                }

                if (_project == null)
                {
                    _project = projectManagerBC.GetProjectByOrderTransaction(_orderTransaction);
                }

                // Supplier groups never get a numbering system here, so the check below does not
                // override this hidden state.
                IsGenerateReferenceButtonVisible = false;
            }

            if (_numberingSystem != null)
            {
                NumberingMethod numberingMethod = _numberingSystem.NumberingMethod;

                // For example, a numbering system whose method is SequentialBySelection shows the
                // button, and any other method hides it. Without a numbering system the visibility
                // is left as it was, which is false by default.
                IsGenerateReferenceButtonVisible = (numberingMethod == NumberingMethod.SequentialBySelection);
            }

            if (!string.IsNullOrWhiteSpace(caption))
            {
                _extendedCaption = caption;
            }
        }

        private void GenerateReference()
        {
            if (_group.GroupType == GroupType.SupplierGroup)
            {
                return;
            }

            // Releases any reference the group already holds before asking for a new one. This way
            // a replaced reference is returned to the numbering system.
            HandleUnusedReferenceNumber();

            string sequenceNumberReference = _sequenceNumber;
            // The manager may update the sequence number through the ref argument. The local copy
            // is written back to _sequenceNumber afterwards.
            var message = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>().GenerateReferenceNumber(_group, _project, _orderTransaction, _structure, ref sequenceNumberReference);

            // A returned message is only shown as information. The steps below still run, so the
            // flag is set and the command disabled even when generation reported a problem.
            if (message != null)
            {
                MessageBoxEx.ShowInformationMessage(message.ErrorMessage, MessageBoxEx.MessageBoxExButton.OK);
            }

            _sequenceNumber = sequenceNumberReference;
            _hasReferenceAutoGenerated = true;
            // Tells the view to reread GroupReference, which reads _group.Reference after the
            // manager call.
            OnPropertyChanged(() => GroupReference);
            // Re-queries CanGenerateReference, which now returns false, so the button becomes
            // disabled.
            _generateReferenceCommand.RaiseCanExecuteChanged();
        }

        private bool CanGenerateReference()
        {
            return !_hasReferenceAutoGenerated;
        }

        private void HandleUnusedReferenceNumber()
        {
            if (_group.GroupType == GroupType.SupplierGroup)
            {
                return;
            }

            // Does nothing for an empty reference. Otherwise it hands the reference back with
            // context ids that depend on the group type.
            if (!string.IsNullOrEmpty(_group.Reference))
            {
                Guid? transactionStatusesId = null;
                Guid? structureId = null;
                // For example, ProjectDeliveryGroup and ProjectProductionGroup pass neither id.
                // InvoiceGroup passes only the order transaction id. Structure and banding types
                // pass both, so _orderTransaction and _structure must be loaded for them. _project
                // must be non-null in every case.
                if(_group.GroupType != GroupType.ProjectDeliveryGroup && _group.GroupType != GroupType.ProjectProductionGroup)
                {
                    transactionStatusesId = _orderTransaction.Id;
                    if(_group.GroupType != GroupType.InvoiceGroup)
                    {
                        structureId = _structure.Id;
                    }
                }

                ManagerBCMapper.Instance.GetManagerBC<NumberingSystemManagerBC, NumberingSystem>().HandleUnusedReferenceNumber(_group.Reference, _numberingSystem, transactionStatusesId, _project.Id , structureId);
            }
        }

        private void Ok()
        {
            // A null or empty broken-rule list counts as valid. Any broken rule keeps the dialog
            // open with no message raised here.
            var brokenRules = Validate();

            if ((brokenRules == null) || (brokenRules.Count == 0))
            {
                OnRequestClose(true);
            }
        }

        private void Cancel()
        {
            // Hands the reference back before closing, so the close result is false with the
            // release already done.
            CancelChanges();

            OnRequestClose(false);
        }

        private void XButtonClicked()
        {
            // Does not request closing itself. It queues CancelChanges on the current thread's
            // dispatcher at Background priority, so the release runs after higher-priority work
            // already queued there.
            Dispatcher.CurrentDispatcher.BeginInvoke((Action)delegate
            {
                CancelChanges();
            }, DispatcherPriority.Background);

        }

        private void CancelChanges()
        {
            if (_group.GroupType == GroupType.SupplierGroup)
            {
                return;
            }

            // Skips release when ShouldCancelGroupReference is false or the reference is blank.
            // The structure id is null when no structure was loaded.
            if (_shouldCancelGroupReference && !string.IsNullOrWhiteSpace(_group.Reference))
            {
                Guid? structureId = _structure == null ? null : (Guid?)_structure.Id;
                var numberingSystemManagerBC = ManagerBCMapper.Instance.GetManagerBC<NumberingSystemManagerBC, NumberingSystem>();
                // Without an order transaction, as for project-level groups, the customer,
                // salesperson and transaction ids go as null and the transaction status argument
                // is omitted. Otherwise all of them are read from the order transaction. Both
                // calls read the business and facility through _project.Facility, so the project
                // must be loaded.
                if (_orderTransaction == null)
                {
                    numberingSystemManagerBC.HandleUnusedSequenceNumber(_numberingSystem, _sequenceNumber, _group.Reference, _project.Facility.Business.Id, _project.Facility.Id, null, null, _project.Id,
                         null, structureId, _group.DatabaseId);
                }
                else
                {
                    numberingSystemManagerBC.HandleUnusedSequenceNumber(_numberingSystem, _sequenceNumber, _group.Reference, _project.Facility.Business.Id, _project.Facility.Id, _orderTransaction.CustomerId, _orderTransaction.SalesPersonId, _project.Id,
                    _orderTransaction.Id, structureId, _group.DatabaseId, _orderTransaction.TransactionStatusesId);
                }
            }
        }
    }
}
