using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using Prism.Commands;
using BusinessOrganizationConfigurationService = LormeNix.Admin.UI.Services.BusinessOrganizationConfigurationService;

namespace LormeNix.Projects.UI.Shared.ItemList
{
    /// <summary>
    /// The view model of the item list tab: the listed items and those selected, the ribbon's
    /// select shortcuts (all items, floor trusses, roof trusses, wall panels, the other items),
    /// whether the user may see prices, costs and shipping volumes (the tab hides those columns
    /// otherwise: the user's Choose privilege for the facility's default price and cost picks, the
    /// facility's per-item volumes), and the entity whose audit shows as the focus moves between
    /// the item details and the pricing.
    /// </summary>
    public class ItemListTabViewModel : EmptyViewModel
    {
        private readonly AuditManager _auditManager;
        private readonly ObservableCollection<ListItem> _items = new ObservableCollection<ListItem>();
        private readonly ObservableCollection<ListItem> _selectedItems = new ObservableCollection<ListItem>();
        private readonly bool _isPriceChoosable;
        private readonly bool _isCostChoosable;
        private readonly bool _isShippingVolumeChoosable;
        private ListItem _focusedItem;
        private bool _hasDataChanges;

        public ItemListTabViewModel(IProjectsController controller, BusinessOrganizationConfigurationService businessOrganizationConfigurationService, AuditManager auditManager)
        {
            if (controller == null)
            {
                throw new ArgumentNullException(nameof(controller));
            }

            _auditManager = auditManager ?? throw new ArgumentNullException(nameof(auditManager));
            Facility facility = businessOrganizationConfigurationService.GetFacility(controller.ClonedCurrentOrderTransaction);
            // Choosing is allowed only when the user's privilege for this facility includes the
            // Choose flag.
            _isPriceChoosable = (ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.ProjectManagementDefaultPricePick, facility) & Privilege.Execute) == Privilege.Execute;
            _isCostChoosable = (ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.DefaultCostPick, facility) & Privilege.Execute) == Privilege.Execute;
            _isShippingVolumeChoosable = facility != null && facility.CalculateVolumePerItem;

            SelectItemsCommand = new DelegateCommand(() => Select(item => true), () => _items.Any());
            SelectFloorTrussesCommand = new DelegateCommand(() => Select(item => GetComponent(item)?.IsFloorTruss == true), () => _items.Any(item => GetComponent(item)?.IsFloorTruss == true));
            SelectRoofTrussesCommand = new DelegateCommand(() => Select(item => GetComponent(item)?.IsRoofTruss == true), () => _items.Any(item => GetComponent(item)?.IsRoofTruss == true));
            SelectWallPanelsCommand = new DelegateCommand(() => Select(item => GetComponent(item)?.IsWallPanel == true), () => _items.Any(item => GetComponent(item)?.IsWallPanel == true));
            SelectMiscItemsCommand = new DelegateCommand(() => Select(item => item.ComponentItem == null), () => _items.Any(item => item.ComponentItem == null));
        }

        /// <summary>The items the tab lists.</summary>
        public ObservableCollection<ListItem> Items => _items;

        /// <summary>The items selected in the grid.</summary>
        public ObservableCollection<ListItem> SelectedItems => _selectedItems;

        /// <summary>The item whose details or pricing has the focus.</summary>
        public ListItem FocusedItem
        {
            get { return _focusedItem; }
            set
            {
                if (!ReferenceEquals(_focusedItem, value))
                {
                    _focusedItem = value;
                    OnPropertyChanged(nameof(FocusedItem));
                }
            }
        }

        public bool IsPriceChoosable => _isPriceChoosable;

        public bool IsCostChoosable => _isCostChoosable;

        public bool IsShippingVolumeChoosable => _isShippingVolumeChoosable;

        /// <summary>
        /// Whether the items' values were changed on the tab (their order transaction is to be
        /// saved with the group).
        /// </summary>
        public bool HasDataChanges
        {
            get { return _hasDataChanges; }
            set
            {
                if (_hasDataChanges != value)
                {
                    _hasDataChanges = value;
                    OnPropertyChanged(nameof(HasDataChanges));
                }
            }
        }

        public ICommand SelectItemsCommand { get; }

        public ICommand SelectFloorTrussesCommand { get; }

        public ICommand SelectRoofTrussesCommand { get; }

        public ICommand SelectWallPanelsCommand { get; }

        public ICommand SelectMiscItemsCommand { get; }

        /// <summary>The item details have the focus: the focused item's audit shows.</summary>
        public void OnItemDetailsGotFocus()
        {
            _auditManager.BusinessEntity = _focusedItem?.AuditItem;
        }

        /// <summary>The pricing has the focus: the focused item's pricing audit shows.</summary>
        public void OnPricingDetailsGotFocus()
        {
            _auditManager.BusinessEntity = _focusedItem?.AuditPricing;
        }

        /// <summary>The tool bar has the focus: no item's audit shows.</summary>
        public void OnToolBarGotFocus()
        {
            _auditManager.BusinessEntity = null;
        }

        private static Component GetComponent(ListItem item)
        {
            return item.ComponentItem?.Component;
        }

        private void Select(Func<ListItem, bool> predicate)
        {
            List<ListItem> items = _items.Where(predicate).ToList();
            _selectedItems.Clear();
            items.ForEach(_selectedItems.Add);
        }
    }
}
