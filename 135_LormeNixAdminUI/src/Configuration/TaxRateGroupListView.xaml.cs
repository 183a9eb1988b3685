/*
 * Pairs a tab view with a view model that lists the tax rate groups of the current organization
 * and handles new, edit and delete. The view only exposes its grid's selected row, and the view
 * model's GetModel reads that selection for deletion and for the delete confirmation. The
 * constructor first initializes the modifier's configuration block. It then forces local mode for
 * a single-facility controller, and only after that decides whether to create locking info. After
 * a delete or a new-group dialog, Refresh reloads the collection view for the organization and
 * asks the group manager to refresh its groups through the sync manager.
 */
using DevExpress.Xpf.Grid;
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Common;
using LormeNix.Common.Lockable;
using LormeNix.Common.Resources;
using LormeNix.Common.SyncService;
using LormeNix.Common.UI.Navigation;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Attributes;
using LormeNix.Foundation.UI.Controls;
using static LormeNix.Foundation.UI.Controls.MessageBoxEx;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.ManagerBC;
using Prism.Commands;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Unity;
using ConfigurationBlock = LormeNix.Common.ConfigurationBlockComponent.ConfigurationBlock;

namespace LormeNix.Admin.UI.Configuration
{
    [FusionInjection("TaxRateGroupListView")]
    [FusionInjection("TaxGroups")]
    public partial class TaxRateGroupListView : TabItem, ITaxRateGroupListView
    {
        /// <summary> Defualt Constructor </summary>
        public TaxRateGroupListView()
        {
            this.InitializeComponent();
        }

        [Dependency]
        public TaxRateGroupListViewModel ViewModel
        {
            get { return (TaxRateGroupListViewModel) DataContext; }
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        public object SelectedItem
        {
            get { return _taxRateGroupsDataGrid.SelectedItem; }
        }
    }

    #region Based on the original View below

    /// <summary>
    /// Works with the organization taken from the business-level modifier's configuration block;
    /// creating and editing go through the operations-costs service, while the delete confirmation
    /// and the group refresh go through the group manager.
    /// </summary>
    public sealed class TaxRateGroupListViewModel : DeletableBaseViewModel, IViewAware<ITaxRateGroupListView>, IViewModel,
                                                    IAdminLockable
    {
        /// <summary>
        /// Stays null unless the modifier is local and has a configuration block when the
        /// constructor runs.
        /// </summary>
        private readonly AdminLockingInfo _lockingInfo;
        private readonly IAdminSyncManager _syncManager;
        private readonly ITaxRateGroupListView _view;
        private readonly IAdminController _controller;
        private readonly OperationsCostsManagementService _operationsCostManagementService;
        private readonly DelegateCommand<object> _newCommand;
        private readonly DelegateCommand<object> _editCommand;
        private readonly BusinessLevelModifierViewModel _modifier;

        private ICollectionView _taxRateGroupsView;
        /// <summary>
        /// Fetched once in the constructor and used by Refresh; the delete confirmation looks the
        /// manager up again by type name.
        /// </summary>
        private readonly TaxRateGroupManagerBC _taxRateGroupManagerBC;
        public TaxRateGroupListViewModel(ITaxRateGroupListView view, IAdminSyncManager syncManager,
                                         IAdminController controller,
                                         OperationsCostsManagementService operationsCostsManagementService,
                                         BusinessLevelModifierViewModel modifier,
                                         SavableViewModelDependencies dependencies) : base(dependencies)
        {
            _view = view;
            _syncManager = syncManager;
            _controller = controller;
            _operationsCostManagementService = operationsCostsManagementService;
            _modifier = modifier;
            _editCommand = new DelegateCommand<object>(OnEditTaxRateGroup);
            _newCommand = new DelegateCommand<object>(OnNewTaxRateGroup);
            // The block must be initialized before the IsLocal and ConfigurationBlock checks below
            // read it.
            _modifier.InitializeConfigurationBlock(typeof(RateTypeRateGroupTaxConfigurationBlockElement));
            _taxRateGroupManagerBC = ManagerBCMapper.Instance.GetManagerBC<TaxRateGroupManagerBC, TaxRateGroup>();

            // A single-facility controller always works locally; this must come before the locking
            // check so that such setups get locking info.
            if (!_modifier.IsLocal && _controller.IsSingleFacility)
            {
                _modifier.IsLocal = true;
            }

            if (_modifier.IsLocal && _modifier.ConfigurationBlock != null)
            {
                _lockingInfo = new AdminLockingInfo(AdminLockingInfo.TaxRateGroupListLockingId,
                                                    _modifier.ConfigurationBlock.Organization);
            }
        }

        public AdminLockingInfo LockingInfo => _lockingInfo;

        /// <summary> The View. </summary>
        public ITaxRateGroupListView View
        {
            get { return _view; }
        }

        /// <summary> Business Level Modifier. </summary>
        public BusinessLevelModifierViewModel Modifier => _modifier;

        /// <summary> The tax rate groups collectionView   </summary>
        public ICollectionView TaxRateGroupsView
        {
            get { return _taxRateGroupsView; }
            set
            {
                _taxRateGroupsView = value;
                // Raises the change notification so the bound grid picks up the new view; the
                // setter does not compare old and new values.
                OnPropertyChanged("TaxRateGroupsView");
            }
        }

        /// <summary> Formats a localized default name for the organization. </summary>
        public string DefaultGroupForOrganization
        {
            // With no organization, the null name is formatted as an empty string, so the text
            // still resolves.
            get { return string.Format(Infrastructure.Resources.Resource.TaxRateGroup_DefaultTaxRateGroup, Organization?.Name); }
        }

        /// <summary> The current organization. </summary>
        public IOrganization Organization => _modifier?.ConfigurationBlock?.Organization;

        /// <summary> Command to allow a new tax rate group to be created. </summary>
        public DelegateCommand<object> NewCommand
        {
            get { return _newCommand; }
        }

        /// <summary> Command to allow an existing tax rate group to be edited. </summary>
        public DelegateCommand<object> EditCommand
        {
            get { return _editCommand; }
        }

        /// <summary>
        /// Prompts the user to confirm a request to delete the current entity
        /// </summary>
        /// <remarks>
        /// Each BaseViewModel must override this method
        /// </remarks>
        /// <returns>Result of user's confirmation request</returns>
        protected override ResultValue DisplayDeleteConfirmation()
        {
            // A group that the manager reports as in use gets the warning about assigned customers
            // instead of the plain confirmation; the check runs on the current grid selection.
            return MessageBoxEx.ShowQuestionMessage(((TaxRateGroupManagerBC) ManagerBCMapper.Instance.GetManagerBC(typeof(TaxRateGroup).Name))
                                                    .IsTaxRateGroupInUsed(GetModel() as TaxRateGroup)
                ? Infrastructure.Resources.Resource.TaxRateGroup_Delete_AssignedToCustomers
                : Infrastructure.Resources.Resource.TaxRateGroup_Delete_Confirm);
        }

        /// <summary>
        /// Retrieves the model referenced by the view model
        /// </summary>
        /// <returns>An underlying data model</returns>
        protected override object GetModel()
        {
            // Delete acts on whatever row is selected in the grid when it runs.
            return View.SelectedItem;
        }

        protected override void Delete()
        {
            base.Delete();
            // Reloads so the deleted group disappears from the list.
            Refresh();
        }

        private void OnNewTaxRateGroup(object parameter)
        {
            // Passes the groups currently shown, or null when no view has been loaded or its
            // source is not an IList of TaxRateGroup.
            _operationsCostManagementService
                .ShowNewTaxRateGroupDialog(Organization, _controller.ShellId,
                                           _taxRateGroupsView != null
                                               ? _taxRateGroupsView.SourceCollection as IList<TaxRateGroup>
                                               : null);
            // Runs once the dialog call returns, whether or not a group was added.
            Refresh();
        }

        private void OnEditTaxRateGroup(object parameter)
        {
            // A parameter that is not a TaxRateGroup reaches the dialog as null.
            _operationsCostManagementService
                .ShowEditTaxRateGroupDialog(parameter as TaxRateGroup, _controller.ShellId,
                                            _taxRateGroupsView != null
                                                ? _taxRateGroupsView.SourceCollection as IList<TaxRateGroup>
                                                : null, Organization);
        }

        /// <summary> Refreshes the tax rate group list. </summary>
        public void Refresh()
        {
            // Without a block or an organization, the previous view is kept rather than cleared.
            if (_modifier.ConfigurationBlock != null && Organization != null)
            {
                TaxRateGroupsView = _operationsCostManagementService.GetTaxRateGroupsByOrganization(Organization);
            }

            // Runs even when the list was not reloaded; the block is cast to the concrete
            // ConfigurationBlock type that the manager takes.
            _taxRateGroupManagerBC.RefreshTaxRateGroups(_syncManager, (ConfigurationBlock) _modifier.ConfigurationBlock);
        }
    }

    #endregion
}
