/*
 * Pairs a tab view with a view model that lists the tax rate types of the current organization and
 * handles new, edit and delete. The view exposes only its grid's selected row, which GetModel
 * returns for the delete confirmation and the follow-up after deletion. Construction follows the
 * same order as the group list: initialize the modifier's block, force local mode for a
 * single-facility controller, then create locking info only if local with a block. After a
 * successful delete, the selected type is passed to the group manager so groups can update their
 * types. After the new-type dialog, the list is reloaded directly.
 */
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Common;
using LormeNix.Common.Lockable;
using LormeNix.Common.UI.Navigation;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Attributes;
using LormeNix.Foundation.UI.Controls;
using static LormeNix.Foundation.UI.Controls.MessageBoxEx;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.ManagerBC;
using Prism.Commands;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Unity;
using TaxRateGroup = LormeNix.Administration.BusinessEntities.OperationsCostsManagement.TaxRateGroup;
using TaxRateType = LormeNix.Common.BusinessEntities.OperationsCostsManagement.TaxRateType;
using TaxRateTypeManagerBC = LormeNix.Common.BusinessManagers.OperationsCostsManagement.TaxRateTypeManagerBC;

namespace LormeNix.Admin.UI.Configuration
{
    [FusionInjection("TaxRateTypeListView")]
    [FusionInjection("TaxGroups", 1)]
    public partial class TaxRateTypeListView : TabItem, ITaxRateTypeListView
    {
        /// <summary> Defualt Constructor </summary>
        public TaxRateTypeListView()
        {
            this.InitializeComponent();
        }

        [Dependency]
        public TaxRateTypeListViewModel ViewModel
        {
            get { return (TaxRateTypeListViewModel) DataContext; }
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
            get { return _taxRateTypesDataGrid.SelectedItem; }
        }
    }

    #region Based on the original View below

    /// <summary>
    /// Uses the organization from the business-level modifier's configuration block; the type
    /// manager decides which delete message is shown, and the group manager is updated after a
    /// delete.
    /// </summary>
    public sealed class TaxRateTypeListViewModel : DeletableBaseViewModel, IViewAware<ITaxRateTypeListView>, IViewModel,
                                                   IAdminLockable
    {
        /// <summary>
        /// Stays null unless the modifier is local and has a configuration block when the
        /// constructor runs.
        /// </summary>
        private readonly AdminLockingInfo _lockingInfo;
        private readonly ITaxRateTypeListView _view;

        private readonly IAdminController _controller;
        private readonly OperationsCostsManagementService _operationsCostManagementService;
        private readonly BusinessLevelModifierViewModel _modifier;
        private readonly DelegateCommand<object> _newCommand;
        private readonly DelegateCommand<object> _editCommand;

        private ICollectionView _taxRateTypesView;

        /// <summary> Initializes a new instance of the TaxRateTypeListViewModel class. </summary>
        public TaxRateTypeListViewModel(ITaxRateTypeListView view, IAdminController controller,
                                        OperationsCostsManagementService operationsCostManagementService,
                                        BusinessLevelModifierViewModel modifier,
                                        SavableViewModelDependencies dependencies) : base(dependencies)
        {
            _view = view;
            _controller = controller;
            _operationsCostManagementService = operationsCostManagementService;
            _modifier = modifier;
            _newCommand = new DelegateCommand<object>(OnNewTaxRateType);
            _editCommand = new DelegateCommand<object>(OnEditTaxRateType);
            // Must run before the IsLocal and ConfigurationBlock checks below, which read what it
            // sets up.
            _modifier.InitializeConfigurationBlock(typeof(RateTypeRateGroupTaxConfigurationBlockElement));

            // Forcing local mode here, before the locking check, gives single-facility setups
            // locking info.
            if (!_modifier.IsLocal && _controller.IsSingleFacility)
            {
                _modifier.IsLocal = true;
            }

            if (_modifier.IsLocal && _modifier.ConfigurationBlock != null)
            {
                // Uses the type list's own locking id, which differs from the group list's,
                // together with the block's organization.
                _lockingInfo = new AdminLockingInfo(AdminLockingInfo.TaxRateTypeListLockingId, _modifier.ConfigurationBlock.Organization);
            }
        }

        public AdminLockingInfo LockingInfo => _lockingInfo;

        /// <summary> The View. </summary>
        public ITaxRateTypeListView View
        {
            get { return _view; }
        }

        /// <summary> Business Level Modifier. </summary>
        public BusinessLevelModifierViewModel Modifier => _modifier;

        /// <summary> The tax rate types collectionView   </summary>
        public ICollectionView TaxRateTypesView
        {
            get { return _taxRateTypesView; }
            set
            {
                _taxRateTypesView = value;
                // Notifies bindings so the grid shows the replaced view; it is raised on every
                // set, even for the same view.
                OnPropertyChanged("TaxRateTypesView");
            }
        }

        /// <summary> The current organization. </summary>
        public IOrganization Organization => _modifier?.ConfigurationBlock?.Organization;

        /// <summary> Command to allow a new tax rate type to be created. </summary>
        public DelegateCommand<object> NewCommand
        {
            get { return _newCommand; }
        }

        /// <summary> Command to allow an existing tax rate type to be edited. </summary>
        public DelegateCommand<object> EditCommand
        {
            get { return _editCommand; }
        }

        /// <summary> Refreshes the tax rate type list. </summary>
        public void Refresh()
        {
            // Without a block or an organization, the existing view is left in place.
            if (_modifier.ConfigurationBlock != null && Organization != null)
            {
                TaxRateTypesView = _operationsCostManagementService.GetTaxRateTypesByOrganization(Organization);
            }
        }

        /// <summary>
        /// Retrieves the model referenced by the view model
        /// </summary>
        /// <returns>An underlying data model</returns>
        protected override object GetModel()
        {
            return View.SelectedItem;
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
            // The manager is looked up by the TaxRateType type name and cast to the alias imported
            // above.
            TaxRateTypeManagerBC taxRateTypeManagerBC = (TaxRateTypeManagerBC) ManagerBCMapper.Instance.GetManagerBC(typeof(TaxRateType).Name);
            var rateType = GetModel() as TaxRateType;

            // A type that the manager reports as in use gets the in-use warning instead of the
            // plain confirmation.
            return MessageBoxEx.ShowQuestionMessage(taxRateTypeManagerBC.IsTaxRateTypeInUsed(rateType)
                ? Infrastructure.Resources.Resource.TaxRateType_Delete_InUsed
                : Infrastructure.Resources.Resource.TaxRateType_Delete_Confirm);
        }

        protected override Foundation.Validation.ResultInfo DoDelete()
        {
            // The base delete runs first, and the follow-up below happens only when its result has
            // no error.
            var result = base.DoDelete();
            if (!result.HasError)
            {
                // The selection is read again after the delete, and the group manager is told
                // about the removed type only if that selection is a TaxRateType.
                if (GetModel() is TaxRateType deletedTaxRateType)
                {
                    var taxRateGroupManagerBC = (TaxRateGroupManagerBC) ManagerBCMapper.Instance.GetManagerBC(typeof(TaxRateGroup).Name);
                    taxRateGroupManagerBC.UpdateTaxRateGroupTypes(deletedTaxRateType);
                }
            }

            return result;
        }

        private void OnNewTaxRateType(object parameter)
        {
            _operationsCostManagementService.ShowNewTaxRateTypeDialog(Organization, _controller.ShellId);
            // Reloads the list right after the dialog returns so that a new type shows up,
            // whatever the dialog's outcome.
            TaxRateTypesView = _operationsCostManagementService.GetTaxRateTypesByOrganization(Organization);
        }

        private void OnEditTaxRateType(object parameter)
        {
            // A parameter that is not a TaxRateType reaches the dialog as null.
            _operationsCostManagementService.ShowEditTaxRateTypeDialog(parameter as TaxRateType, _controller.ShellId);
        }
    }

    #endregion
}
