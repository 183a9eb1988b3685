/*
 * View model for a transaction service's overview. It edits the controller's cloned
 * TransactionService, mirrors edits into an audit wrapper, and routes changes through the audit
 * manager and the pricing details view model. The constructor wires the audit manager to the
 * current project's facility, subscribes to the service's property changes and loads user-defined
 * values. Cleanup undoes each of these, so it must run before the instance is dropped. Changing
 * the hours recomputes labor cost at the previous per-hour rate.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Common.Extensions;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.Formatters;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Shared;
using LormeNix.Projects.UI.Shared.ItemServices;
using LormeNix.Projects.UI.Shared.UserDefinedValues;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductServices;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductServices;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using Prism.Commands;
using Prism.Events;

namespace LormeNix.Projects.UI.Items.Service
{
    public sealed class TransactionServiceOverviewViewModel : OverviewWithPricingViewModel, ICleanupable, IHistoryRecordsContainerProvider
    {
        #region Fields

        private readonly ItemPricingDetailsUCViewModel _itemPricingDetailsUCViewModel;
        private readonly TransactionService _transactionService;
        private readonly IManualAudit _manualAudit;
        private readonly AuditManager _auditManager;
        private readonly ItemWrapper _auditItem;
        private readonly DelegateCommand _refreshUserDefinedValuesCommand;
        private readonly UserDefinedValuesHelper _userDefinedValuesHelper;

        #endregion

        #region Ctor

        public TransactionServiceOverviewViewModel(IEventAggregator eventAggregator, IProjectsController controller,
            IStructureService structureService, ItemPricingDetailsUCViewModel itemPricingDetailsUCViewModel,
            Guid shellId, IManualAudit manualAudit, AuditManager auditManager, UserDefinedValuesHelper userDefinedValuesHelper
            )
            : base(eventAggregator, controller, structureService)
        {
            // A null audit manager is rejected at once. The facility delegate is evaluated lazily,
            // so it reads whatever project is current at audit time.
            _auditManager = auditManager ?? throw new ArgumentNullException(nameof(auditManager));
            _auditManager.Auditor.FacilityIdResolver.ResolveFacilityIdDelegate =
                () => _controller.CachedCurrentProject.FacilityId;

            _itemPricingDetailsUCViewModel = itemPricingDetailsUCViewModel;
            _manualAudit = manualAudit;
            // The cloned selected entity is cast directly; an entity of another type throws
            // InvalidCastException.
            _transactionService = (TransactionService)_controller.ClonedSelectedEntity;
            Structure structure = ItemManagerBC.GetStructureByItem(_transactionService);
            // The structure's job number is refreshed before its audit description is copied into
            // the audit wrapper and onto the service.
            ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().UpdateJobNumber(structure);
            _auditItem = new ItemWrapper(_transactionService, _controller.CachedCurrentProject.FacilityId, structure.AuditDescription);
            _transactionService.StructureAuditDescription = structure.AuditDescription;

            _refreshUserDefinedValuesCommand = new DelegateCommand(RefreshUserDefinedValues);

            // Lets changes made to the service elsewhere refresh the bound ActualMeasurement;
            // Cleanup detaches this handler.
            _transactionService.PropertyChanged += TransactionServiceActualMeasurementChanged;

            _userDefinedValuesHelper = userDefinedValuesHelper;
            _userDefinedValuesHelper.AuditManager = _auditManager;
            // Runs only after the helper has been given the audit manager, so the loaded values
            // are linked to auditing.
            RefreshUserDefinedValues();
        }
        #endregion

        #region Properties

        public IHistoryRecordsContainer Container => _auditManager;

        public PricingWrapper AuditPricing => _itemPricingDetailsUCViewModel.PricingModel;
        public ItemWrapper AuditItem => _auditItem;

        public float ActualMeasurement
        {
            get { return _transactionService.ActualMeasurement; }
            set
            {
                // Equal values are ignored, so rebinding the same number neither audits nor
                // reprices.
                if (value != _transactionService.ActualMeasurement)
                {
                    float oldActualMeasuremnet = _transactionService.ActualMeasurement;
                    // Rate derivation: with labor cost 120 and 8 old hours the rate is 15, so
                    // entering 10 hours gives 10 × 15 = 150 once the hours are rounded. With 0 old
                    // hours the rate stays 0 and labor cost becomes 0.
                    decimal oldLaborPricePerHour = 0;

                    if (oldActualMeasuremnet != 0)
                    {
                        oldLaborPricePerHour =
                            _itemPricingDetailsUCViewModel.PricingModel.LaborCost / ((decimal)oldActualMeasuremnet);
                    }

                    // The new value is set on the audit wrapper, not on the service; the service's
                    // hours are read back only after the audit succeeds.
                    _auditItem.ServiceHours = value;
                    if (_manualAudit.PerformManualAudit(_auditManager))
                    {
                        // Rounding runs before the labor cost is recomputed, so the cost matches
                        // the rounded hours.
                        TransactionServiceManagerBC.RoundTransactionServiceNumberOfHours(_transactionService);
                        _itemPricingDetailsUCViewModel.PricingModel.LaborCost =
                            ((decimal)_transactionService.ActualMeasurement) * oldLaborPricePerHour;
                        PricingChangedCommand.Execute(PricingFields.LaborCost);
                        _transactionService.ManualCostChangeStatus = ManualCostChangeStatus.ManualChangeNoRealTimeUpdate;
                        OnPropertyChanged(() => ActualMeasurement);
                    }
                    else
                    {
                        // When the audit is declined, the notification is queued on the dispatcher
                        // so the bound control re-reads the unchanged value after the current
                        // binding update has finished.
                        System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke((Action)delegate
                        {
                            OnPropertyChanged(() => ActualMeasurement);
                        });
                    }
                }
            }
        }

        public TransactionService TransactionService => _transactionService;

        public IList<RoundingFactor> RoundingFactors
        {
            // Enum.GetValues returns a typed array, which the cast exposes as a list of every
            // RoundingFactor value.
            get { return (IList<RoundingFactor>)Enum.GetValues(typeof(RoundingFactor)); }
        }

        public ItemPricingDetailsUCViewModel ItemPricingDetailsUCViewModel
        {
            get { return _itemPricingDetailsUCViewModel; }
        }

        public ICommand PricingChangedCommand
        {
            get { return _itemPricingDetailsUCViewModel.PricingChangedCommand; }
        }

        public ICommand RefreshUserDefinedValuesCommand
        {
            get { return _refreshUserDefinedValuesCommand; }
        }

        public ObservableCollection<UserDefinedValueWrapper> UserDefinedValueWrappers
        {
            get { return _userDefinedValuesHelper.UserDefinedValueWrappers; }
        }

        public bool HideApplyTaxField => ApplicationModel.SystemSetting.HideApplyTaxField;

        public string ItemNote
        {
            get
            {
                return _transactionService.Note;
            }
            set
            {

                // The audit context is built from the wrapper before the note is assigned; the
                // audit procedure then runs against the updated service.
                var td = LormeNix.ProjectManagement.BusinessManagers.Services.StaticAuditService.Instance.CreateAuditContext(_auditItem,
                    "NoteValue");
                _transactionService.Note = value;
                StaticAuditService.Instance.BaseAuditProcedure(td, _transactionService, _auditManager, true, false, null, true);
            }
        }

        #endregion

        /// <summary>
        /// The base and the pricing view model clean up first; then the audit links are cleared,
        /// the manager is disposed and the event handler is detached.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            _itemPricingDetailsUCViewModel.Cleanup();
            _userDefinedValuesHelper.AuditManager = null;
            _userDefinedValuesHelper.ClearUserDefinedValueWrappers();
            _auditManager.Auditor.FacilityIdResolver.ResolveFacilityIdDelegate = null;
            _auditManager.Dispose();
            _transactionService.PropertyChanged -= TransactionServiceActualMeasurementChanged;
            base.Validator = null;
        }

        /// <summary>
        /// The focus handlers switch the audit manager between the item wrapper and the pricing
        /// wrapper, so history records follow whichever panel has focus.
        /// </summary>
        public void OnItemDetailsGotFocus()
        {
            _auditManager.BusinessEntity = _auditItem;
        }

        public void OnPricingDetailsGotFocus()
        {
            _auditManager.BusinessEntity = AuditPricing;
        }

        private void TransactionServiceActualMeasurementChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only ActualMeasurement changes are forwarded; other property changes on the service
            // are ignored.
            if (e.PropertyName == "ActualMeasurement")
            {
                OnPropertyChanged(() => ActualMeasurement);
            }
        }

        private void RefreshUserDefinedValues()
        {
            // After reassigning the values, the order transaction entity type is flagged as
            // updated.
            _userDefinedValuesHelper.AssignUserDefinedValues(_transactionService, _controller.CachedCurrentProject.Facility);
            SignalEntityAsUpdated(typeof(ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction));
        }
    }
}
