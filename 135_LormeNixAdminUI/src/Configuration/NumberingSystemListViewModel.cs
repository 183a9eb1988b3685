/*
 * Builds and maintains the numbering-scheme rows for one configuration block: one row per
 * numbering-system category and one per non-exception transaction status. The constructor prepares
 * the block through the business-level modifier and decides whether editing is local and lockable.
 * Refresh rebuilds the rows through InitializeNumberingSchemes, syncs entities through the sync
 * manager, then copies the latest values onto the existing row objects and adds or drops
 * transaction rows. A double-click opens a dialog on a clone of the row's numbering system and
 * then runs Refresh again.
 */
#region using

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;

using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Common.SyncService;
using LormeNix.Common.UI.Navigation;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Fusion.Model;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Admin.UI.Services;

using Prism.Commands;

#endregion

namespace LormeNix.Admin.UI.Configuration
{
    /// <summary>
    /// ViewModel for NumberingSystemListView.xaml
    /// </summary>
    public class NumberingSystemListViewModel : SavableBaseViewModel, IAdminLockable
    {
        #region Variables

        private readonly IAdminController _controller;
        private readonly IAdminSyncManager _syncManager;
        private readonly AdminLockingInfo _lockingInfo;
        private readonly DelegateCommand<NumberingSystemInfo> _numberingSchemeDoubleClickCommand;
        private readonly BusinessLevelModifierViewModel _modifier;
        private readonly SystemConfigurationService _systemConfigurationService;
        private readonly TransactionStatusBlockDetailManagerBC _transactionStatusBlockDetailManagerBC;
        /// <summary>
        /// Separator between the transaction type name and the status name in row labels. For
        /// example, "Order" and "Shipped" give "Order - Shipped".
        /// </summary>
        private readonly string SpaceHyphenSpace = " - ";

        /// <summary>
        /// Bound list of rows. It is readonly, so it is cleared and refilled in place, and bindings
        /// keep the same collection instance.
        /// </summary>
        private readonly ObservableCollection<NumberingSystemInfo> _numberingSystemInfoView =
            new ObservableCollection<NumberingSystemInfo>();

        /// <summary>
        /// Created only by InitializeNumberingSchemes, which replaces it on every call. Refresh and
        /// OpenNumberingScheme therefore depend on that method having run first.
        /// </summary>
        private ListCollectionView _transactionStatusesView;
        private NumberingSystemInfo _selectedNumberingSystemInfo;
        /// <summary>
        /// One slot per category, filled by InitializeNumberingSchemes. When several items share a
        /// category, the last one in the list wins.
        /// </summary>
        private NumberingSystem _numberingSystemForProject;
        private NumberingSystem _numberingSystemForInvoice;
        private NumberingSystem _numberingSystemForProjectDeliveryGroup;
        private NumberingSystem _numberingSystemForStructure;
        private NumberingSystem _numberingSystemForStructureDeliveryGroup;
        private NumberingSystem _numberingSystemForProjectProductionGroup;
        private NumberingSystem _numberingSystemForStructureProductionGroup;
        private NumberingSystem _numberingSystemForBandingPack;
        private NumberingSystem _numberingSystemForInvoiceGroup;
        private NumberingSystem _numberingSystemForProductionPack;
        private NumberingSystem _numberingSystemForFinalInvoiceGroup;

        #endregion

        #region Constructor

        public NumberingSystemListViewModel(
            IAdminSyncManager syncManager,
            BusinessLevelModifierViewModel modifier,
            SystemConfigurationService systemConfigurationService,
            IAdminController controller,
            SavableViewModelDependencies dependencies)
            : base(dependencies)
        {
            _modifier = modifier;
            _controller = controller;
            _syncManager = syncManager;
            _systemConfigurationService = systemConfigurationService;

            // Each double-clicked row is passed to OpenNumberingScheme as the command parameter.
            _numberingSchemeDoubleClickCommand = new DelegateCommand<NumberingSystemInfo>(OpenNumberingScheme);

            // The configuration block must be initialized before ConfigurationBlock and IsLocal
            // are read below.
            _modifier.InitializeConfigurationBlock(typeof(NumberingSystemConfigurationBlockElement));
            // The block-detail manager is fetched once here and reused by both Refresh and
            // InitializeNumberingSchemes.
            _transactionStatusBlockDetailManagerBC = ManagerBCMapper.Instance.GetManagerBC<TransactionStatusBlockDetailManagerBC, TransactionStatusBlockDetail>();

            // With a single facility, editing is forced to local even if the modifier was not
            // local.
            if (_modifier.IsLocal == false && _controller.IsSingleFacility)
            {
                _modifier.IsLocal = true;
            }

            // Locking info exists only for local editing with a loaded block. In every other case
            // LockingInfo stays null.
            if (_modifier.IsLocal && _modifier.ConfigurationBlock != null)
            {
                _lockingInfo = new AdminLockingInfo(AdminLockingInfo.NumberingSystemListLockingId, _modifier.ConfigurationBlock.Organization);
            }
        }

        #endregion

        #region IAdminLockable Members

        /// <summary>
        /// Get the <see cref="AdminLockingInfo"/> associated with this control.
        /// </summary>
        /// <value>The <see cref="AdminLockingInfo"/> object.</value>
        public AdminLockingInfo LockingInfo
        {
            get { return _lockingInfo; }
        }

        #endregion

        #region Properties

        public NumberingSystemInfo SelectedNumberingSystemInfo
        {
            get { return _selectedNumberingSystemInfo; }
            set { SetObject(ref _selectedNumberingSystemInfo, value); }
        }

        public ObservableCollection<NumberingSystemInfo> NumberingSystemInfoView
        {
            get { return _numberingSystemInfoView; }
        }

        public ICommand NumberingSchemeDoubleClickCommand
        {
            get { return _numberingSchemeDoubleClickCommand; }
        }

        public BusinessLevelModifierViewModel Modifier
        {
            get { return _modifier; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Reloads everything and reconciles the rows so that existing row objects are updated
        /// rather than replaced wherever a match is found. InitializeNumberingSchemes runs only
        /// when a block exists. The later steps still read ConfigurationBlock.Id and
        /// _transactionStatusesView.
        /// </summary>
        public void Refresh()
        {
            if (_modifier.ConfigurationBlock != null)
            {
                InitializeNumberingSchemes();
            }

            List<BaseEntity> entities = new List<BaseEntity>();

            // The foreach casts each item to TransactionStatus, so any other entity type in the
            // result throws InvalidCastException.
            foreach (TransactionStatus entity in ManagerBCMapper.Instance.GetManagerBC<TransactionStatusManagerBC, TransactionStatus>().GetAllItems())
            {
                entities.Add(entity);
            }

            _controller.RefreshModels(entities);

            // Syncs the block's numbering systems from the shared ApplicationModel list for the
            // block Id. The same list is read again at the reconciliation step below.
            _syncManager.RefreshCollection(ManagerBCHelper.CreateEntityCollectionFillInfo<LormeNix.Common.ConfigurationBlockComponent.ConfigurationBlock, NumberingSystem>((LormeNix.Common.ConfigurationBlockComponent.ConfigurationBlock)_modifier.ConfigurationBlock, ApplicationModel.NumberingSystems[_modifier.ConfigurationBlock.Id]));

            // This fresh list of block details drives both the sync and the matching below, by Id.
            List<TransactionStatusBlockDetail> transactionStatusBlockDetails = _transactionStatusBlockDetailManagerBC.GetAllItems(typeof(LormeNix.Common.ConfigurationBlockComponent.ConfigurationBlock), _modifier.ConfigurationBlock.Id).Cast<TransactionStatusBlockDetail>().ToList();
            _syncManager.RefreshCollection(ManagerBCHelper.CreateEntityCollectionFillInfo<LormeNix.Common.ConfigurationBlockComponent.ConfigurationBlock, TransactionStatusBlockDetail>((LormeNix.Common.ConfigurationBlockComponent.ConfigurationBlock)_modifier.ConfigurationBlock, transactionStatusBlockDetails));

            // The sorter is applied to the view that InitializeNumberingSchemes just created, and
            // it is removed again at the end of the method.
            _transactionStatusesView.CustomSort = new TransactionStatusSorter();
            _transactionStatusesView.MoveCurrentToFirst();

            if (NumberingSystemInfoView != null)
            {
                IList<NumberingSystem> numberingSystemItems = ApplicationModel.NumberingSystems[_modifier.ConfigurationBlock.Id];
                IList<NumberingSystemInfo> nsiToRemove = new List<NumberingSystemInfo>();
                EntityCache<TransactionStatusBlockDetail> tsbdCache = EntityCacheFactory.Instance.GetCache<TransactionStatusBlockDetail>();
                EntityCache<NumberingSystem> nsCache = EntityCacheFactory.Instance.GetCache<NumberingSystem>();

                // Find any items that have changed
                foreach (NumberingSystemInfo nsi in _numberingSystemInfoView)
                {
                    // Rows without a transaction status are the fixed category rows. They are
                    // matched on their numbering system's Id. If no match is found, the row is
                    // left untouched rather than removed.
                    if (nsi.TransactionStatus == null)
                    {
                        NumberingSystem ns = numberingSystemItems.Where(item => item.Id == nsi.OriginalNumberingSystem.Id).FirstOrDefault();

                        if (ns != null)
                        {
                            // DeepCopy writes the fresh values onto the instance the row already
                            // holds, so anything bound to that instance sees the update.
                            ManagerBCHelper.DeepCopy(ns, nsi.OriginalNumberingSystem, nsCache);
                        }
                    }
                    else
                    {
                        // Transaction rows are matched on the block-detail Id. Both the detail and
                        // its numbering system are copied in, and the label is rebuilt in case the
                        // status name changed.
                        TransactionStatusBlockDetail tsbd = transactionStatusBlockDetails.Where(item => item.Id == nsi.TransactionStatus.Id).FirstOrDefault();

                        if (tsbd != null)
                        {
                            ManagerBCHelper.DeepCopy(tsbd, nsi.TransactionStatus, tsbdCache);
                            ManagerBCHelper.DeepCopy(tsbd.NumberingSystem, nsi.OriginalNumberingSystem, nsCache);

                            nsi.Name = Resource.OrderTransaction_TypeName + SpaceHyphenSpace + tsbd.TransactionStatus.StatusName;
                        }
                        else
                        {
                            // A transaction row whose detail no longer exists is only collected
                            // here. Removing it inside the foreach would make the enumerator throw
                            // InvalidOperationException.
                            nsiToRemove.Add(nsi);
                        }
                    }
                }

                // Remove any NSIs that have an invalid transaction status
                foreach (NumberingSystemInfo nsi in nsiToRemove)
                {
                    _numberingSystemInfoView.Remove(nsi);
                }

                // Add any new transaction statuses to the list
                List<TransactionStatusBlockDetail> transactionStatusesToAdd = new List<TransactionStatusBlockDetail>();

                // Linear search for each detail. A detail counts as present if any transaction row
                // carries the same Id.
                foreach (TransactionStatusBlockDetail tsbd in transactionStatusBlockDetails)
                {
                    bool found = false;

                    foreach (NumberingSystemInfo nsi in _numberingSystemInfoView)
                    {
                        if (nsi.TransactionStatus != null && nsi.TransactionStatus.Id == tsbd.Id)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        transactionStatusesToAdd.Add(tsbd);
                    }
                }

                foreach (TransactionStatusBlockDetail tsbd in transactionStatusesToAdd)
                {
                    // Exception details never get a row, matching the rule in
                    // InitializeNumberingSchemes. New rows are appended after all existing rows,
                    // in the order of the fresh detail list.
                    if (!tsbd.IsException)
                    {
                        string name = Resource.OrderTransaction_TypeName + SpaceHyphenSpace + tsbd.TransactionStatus.StatusName;
                        _numberingSystemInfoView.Add(new NumberingSystemInfo(tsbd.NumberingSystem, name, tsbd));
                    }
                }
                // Raises a change for the property itself on top of the collection's own events,
                // so bindings re-read it.
                OnPropertyChanged("NumberingSystemInfoView");
            }

            _transactionStatusesView.CustomSort = null;
        }

        /// <summary>
        /// Clears the rows and rebuilds them in a fixed display order. Project rows come first,
        /// then the project production and delivery group rows, which appear only when project
        /// groups are in use. The non-exception transaction statuses follow in sorter order, then
        /// the invoice, invoice group, structure, structure production and delivery group, banding
        /// pack, production pack and final invoice group rows. Categories with no numbering system
        /// produce no row.
        /// </summary>
        private void InitializeNumberingSchemes()
        {
            // Called with the block and the ApplicationModel list for its Id. That list is then
            // read back on the next lines.
            ManagerBCMapper.Instance.GetManagerBC<NumberingSystemManagerBC, NumberingSystem>().GetByParent((LormeNix.Common.ConfigurationBlockComponent.ConfigurationBlock)_modifier.ConfigurationBlock, ApplicationModel.NumberingSystems[_modifier.ConfigurationBlock.Id]);
            _numberingSystemInfoView.Clear();
            List<NumberingSystem> numberingSystemItems = ApplicationModel.NumberingSystems[_modifier.ConfigurationBlock.Id].ToList();

            // The details are loaded into a new empty list. The ListCollectionView wraps the
            // resulting list, so the view always starts from freshly loaded details.
            List<TransactionStatusBlockDetail> transactionStatusItems = _transactionStatusBlockDetailManagerBC.GetByParent((LormeNix.Common.ConfigurationBlockComponent.ConfigurationBlock)_modifier.ConfigurationBlock, new List<TransactionStatusBlockDetail>()).ToList();
            _transactionStatusesView = new ListCollectionView(transactionStatusItems);
            // The sorter must be set before the foreach below, because enumerating the view yields
            // items in its sort order. It is cleared again at the end of the method.
            _transactionStatusesView.CustomSort = new TransactionStatusSorter();
            _transactionStatusesView.MoveCurrentToFirst();

            if (numberingSystemItems.Any())
            {
                foreach (NumberingSystem item in numberingSystemItems)
                {
                    if (item.CategoryType.Equals(CategoryType.Project))
                    {
                        _numberingSystemForProject = item;
                    }
                    else if (item.CategoryType.Equals(CategoryType.Invoice))
                    {
                        _numberingSystemForInvoice = item;
                    }
                    else if (item.CategoryType.Equals(CategoryType.ProjectDeliveryGroup))
                    {
                        _numberingSystemForProjectDeliveryGroup = item;
                    }
                    else if (item.CategoryType.Equals(CategoryType.Structure))
                    {
                        _numberingSystemForStructure = item;
                    }
                    else if (item.CategoryType.Equals(CategoryType.StructureDeliveryGroup))
                    {
                        _numberingSystemForStructureDeliveryGroup = item;
                    }
                    else if (item.CategoryType.Equals(CategoryType.ProjectProductionGroup))
                    {
                        _numberingSystemForProjectProductionGroup = item;
                    }
                    else if (item.CategoryType.Equals(CategoryType.StructureProductionGroup))
                    {
                        _numberingSystemForStructureProductionGroup = item;
                    }
                    else if (item.CategoryType.Equals(CategoryType.BandingPack))
                    {
                        _numberingSystemForBandingPack = item;
                    }
                    else if (item.CategoryType.Equals(CategoryType.InvoiceGroup))
                    {
                        _numberingSystemForInvoiceGroup = item;
                    }
                    else if (item.CategoryType.Equals(CategoryType.ProductionPack))
                    {
                        _numberingSystemForProductionPack = item;
                    }
                    else if (item.CategoryType.Equals(CategoryType.FinalInvoiceGroup))
                    {
                        _numberingSystemForFinalInvoiceGroup = item;
                    }
                }
            }

            if (null != _numberingSystemForProject)
            {
                _numberingSystemInfoView.Add(new NumberingSystemInfo(_numberingSystemForProject, Resource.Project_TypeName));
            }

            if (_numberingSystemForProjectProductionGroup != null && _controller.UseProjectGroups)
            {
                _numberingSystemInfoView.Add(new NumberingSystemInfo(_numberingSystemForProjectProductionGroup, Resource.NumberingSystem_TypeName_ProjectProductionGroup));
            }

            if (_numberingSystemForProjectDeliveryGroup != null && _controller.UseProjectGroups)
            {
                _numberingSystemInfoView.Add(new NumberingSystemInfo(_numberingSystemForProjectDeliveryGroup, Resource.NumberingSystem_TypeName_ProjectDeliveryGroup));
            }

            if (_transactionStatusesView.Count > 0)
            {
                // Labels come from the detail's status name. The row keeps the detail as its
                // transaction status so that Refresh can match it later.
                foreach (TransactionStatusBlockDetail blockDetail in _transactionStatusesView)
                {
                    if (!blockDetail.IsException)
                    {
                        string name = Resource.OrderTransaction_TypeName + SpaceHyphenSpace + blockDetail.TransactionStatus.StatusName;
                        _numberingSystemInfoView.Add(new NumberingSystemInfo(blockDetail.NumberingSystem, name, blockDetail));
                    }
                }
            }

            if (null != _numberingSystemForInvoice)
            {
                _numberingSystemInfoView.Add(new NumberingSystemInfo(_numberingSystemForInvoice, LormeNix.Administration.Resources.Resource.Invoice_TypeName));
            }

            if (_numberingSystemForInvoiceGroup != null)
            {
                _numberingSystemInfoView.Add(new NumberingSystemInfo(_numberingSystemForInvoiceGroup, Resource.NumberingSystem_TypeName_InvoiceGroup));
            }

            if (_numberingSystemForStructure != null)
            {
                _numberingSystemInfoView.Add(new NumberingSystemInfo(_numberingSystemForStructure, Resource.NumberingSystem_TypeName_Structure));
            }

            if (_numberingSystemForStructureProductionGroup != null)
            {
                _numberingSystemInfoView.Add(new NumberingSystemInfo(_numberingSystemForStructureProductionGroup, Resource.NumberingSystem_TypeName_StructureProductionGroup));
            }

            if (_numberingSystemForStructureDeliveryGroup != null)
            {
                _numberingSystemInfoView.Add(new NumberingSystemInfo(_numberingSystemForStructureDeliveryGroup, Resource.NumberingSystem_TypeName_StructureDeliveryGroup));
            }
            if (_numberingSystemForBandingPack != null)
            {
                _numberingSystemInfoView.Add(new NumberingSystemInfo(_numberingSystemForBandingPack, Resource.NumberingSystem_TypeName_BandingPack));
            }
            if (_numberingSystemForProductionPack != null)
            {
                _numberingSystemInfoView.Add(new NumberingSystemInfo(_numberingSystemForProductionPack, Resource.NumberingSystem_TypeName_ProductionPack));
            }
            if (_numberingSystemForFinalInvoiceGroup != null)
            {
                _numberingSystemInfoView.Add(new NumberingSystemInfo(_numberingSystemForFinalInvoiceGroup, Resource.NumberingSystem_TypeName_FinalInvoiceGroup));
            }

            // Leaves the view unsorted between operations. OpenNumberingScheme and Refresh each
            // reapply the sorter while they need it.
            _transactionStatusesView.CustomSort = null;
        }

        /// <summary>
        /// Rows without a numbering system are ignored. The dialog receives a clone, so edits do
        /// not touch the displayed row until Refresh copies the reloaded data back.
        /// </summary>
        private void OpenNumberingScheme(NumberingSystemInfo nsInfo)
        {
            if (nsInfo != null && nsInfo.OriginalNumberingSystem != null)
            {
                NumberingSystem ns = (NumberingSystem)nsInfo.OriginalNumberingSystem.Clone();
                _transactionStatusesView.CustomSort = new TransactionStatusSorter();
                // Positions the view on the row's block detail so the dialog starts on that
                // status. Fixed category rows pass a null transaction status.
                _transactionStatusesView.MoveCurrentTo(nsInfo.TransactionStatus);
                _systemConfigurationService.ShowNumberingSystemDialog(ns, _transactionStatusesView);
                // Refresh calls InitializeNumberingSchemes, which replaces
                // _transactionStatusesView. The next line therefore acts on the new view, not the
                // one passed to the dialog.
                Refresh();
                _transactionStatusesView.CustomSort = null;
            }
        }
        #endregion
    }
}
