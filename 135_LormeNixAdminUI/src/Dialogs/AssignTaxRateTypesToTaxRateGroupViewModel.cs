using System.Windows.Data;

using LormeNix.Admin.UI.Messages;
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.UI;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Common.UI.Services;
using LormeNix.Administration.BusinessEntities.DocumentManagement;
using System.ComponentModel;

namespace LormeNix.Admin.UI.Dialogs
{
    /// <summary>
    /// Provides the view model for the assign tax rate types to tax rate group view.
    /// </summary>
    public sealed class AssignTaxRateTypesToTaxRateGroupViewModel : EmptyViewModel
    {
        private readonly IAdminController _controller;
        private EntityCollection<TaxRateGroupType> _selectedTaxRateTypes;
        private EntityCollection<TaxRateGroupType> _availableTaxRateTypes;
        private ListCollectionView _availableTaxRateTypesView;
        private readonly OperationsCostsManagementService _operationsCostManagementService;
        private readonly Prism.Commands.DelegateCommand<object> _okCommand;
        private readonly Prism.Commands.DelegateCommand<object> _newTaxRateTypeCommand;
        #region "Constructors"

        /// <summary>
        /// Initializes a new instance of the <see cref="AssignTaxRateTypesToTaxRateGroupViewModel" /> class.
        /// </summary>
        /// <param name="controller">The controller.</param>
        public AssignTaxRateTypesToTaxRateGroupViewModel(IAdminController controller, OperationsCostsManagementService operationsCostsManagementService)
        {
            _controller = controller;
            _operationsCostManagementService = operationsCostsManagementService;
            _okCommand = new Prism.Commands.DelegateCommand<object>(OnAssignment);
            _newTaxRateTypeCommand = new Prism.Commands.DelegateCommand<object>(OnNewTaxRateType);
        }

        #endregion

        #region "Methods"
        /// <summary>
        /// Reopens the new-tax-rate-type dialog, then rebuilds the available list so a type created
        /// there shows up here. The view is replaced, not refreshed, so the change must be raised
        /// by hand for the binding to pick up the new instance.
        /// </summary>
        private void OnNewTaxRateType(object parameter)
        {
            // This dereferences TaxRateGroup with no null check, so the command must only run
            // after Initialize was given a non-null group.
            _operationsCostManagementService.ShowNewTaxRateTypeDialog((Organization)TaxRateGroup.ConfigurationBlock.Organization, _controller.ShellId);
            _availableTaxRateTypes = _operationsCostManagementService.GetAvailableTaxRateTypes(TaxRateGroup.ConfigurationBlock, TaxRateGroup.TaxRateTypes, TaxRateGroup);
            _availableTaxRateTypesView = new ListCollectionView(_availableTaxRateTypes);
            // The sort path goes through the TaxRateType navigation property, so each item needs a
            // non-null TaxRateType to sort by name.
            _availableTaxRateTypesView.SortDescriptions.Add(new SortDescription("TaxRateType.Name", ListSortDirection.Ascending));
            // This selects the first item by name after sorting; on an empty list there is no
            // current item.
            _availableTaxRateTypesView.MoveCurrentToFirst();
            // Raised directly because the backing field was assigned, bypassing the property
            // setter that would raise it.
            OnPropertyChanged("AvailableTaxRateTypes");
        }


        /// <summary>
        /// When postback notification of the users selection, this handler finalizes the shuttle
        /// between the assigned and unassigned collections of tax rate types.
        /// </summary>
        /// <param name="parameter">The selected items.</param>
        private void OnAssignment(object parameter)
        {
            // The command parameter is the view's selected items. Anything that is not an IList,
            // null included, leaves SelectedTaxRateTypes unchanged, and the dialog still closes.
            var selectedItems = parameter as System.Collections.IList;
            if (selectedItems != null)
            {
                // Only this path sets SelectedTaxRateTypes; it stays null if the dialog closes
                // without a list parameter.
                _selectedTaxRateTypes = _operationsCostManagementService.UpdateAssignedTaxRateTypes(selectedItems);
            }
            OnRequestClose();
        }

        /// <summary>
        /// Initializes the specified tax rate group.
        /// </summary>
        /// <param name="taxRateGroup">The tax rate group.</param>
        public void Initialize(TaxRateGroup taxRateGroup)
        {
            // A null group is stored as is and leaves AvailableTaxRateTypes null, so the view
            // binds to nothing.
            TaxRateGroup = taxRateGroup;
            if (TaxRateGroup != null)
            {
                // Each call builds a new collection and view. Nothing is raised here, so
                // Initialize is meant to run before the view binds.
                _availableTaxRateTypes = _operationsCostManagementService.GetAvailableTaxRateTypes(TaxRateGroup.ConfigurationBlock, TaxRateGroup.TaxRateTypes, TaxRateGroup);
                _availableTaxRateTypesView = new ListCollectionView(_availableTaxRateTypes);
                _availableTaxRateTypesView.SortDescriptions.Add(new SortDescription("TaxRateType.Name", ListSortDirection.Ascending));
                _availableTaxRateTypesView.MoveCurrentToFirst();
            }
        }

        #endregion

        #region "Public Properties"

        /// <summary>
        /// Gets the tax rate group.
        /// </summary>
        /// <value>The tax rate group.</value>
        public TaxRateGroup TaxRateGroup { get; private set; }

        /// <summary>
        /// Gets the available tax rate types.
        /// </summary>
        /// <value>The available tax rate types.</value>
        public ListCollectionView AvailableTaxRateTypes
        {
            get { return _availableTaxRateTypesView; }
            set
            {
                _availableTaxRateTypesView = value;
                OnPropertyChanged("AvailableTaxRateTypes");
            }
        }

        /// <summary>
        /// Gets the selected tax rate types.
        /// </summary>
        /// <value>The selected tax rate types.</value>
        public EntityCollection<TaxRateGroupType> SelectedTaxRateTypes
        {
            get
            {
                return _selectedTaxRateTypes;
            }
        }
        #endregion

        /// <summary>
        /// Gets the OK command.
        /// </summary>
        /// <value>The OK command.</value>
        public Prism.Commands.DelegateCommand<object> OKCommand
        {
            get { return _okCommand; }
        }

        public Prism.Commands.DelegateCommand<object> NewTaxRateTypeCommand
        {
            get
            {
                return _newTaxRateTypeCommand;
            }
        }
    }
}
