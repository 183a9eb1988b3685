/*
 * Builds a "View" submenu with one checkable item for each OrderTransactionViewSetting value, and
 * all the items share one command that takes the value as its parameter. The current view is
 * stored in TreeLabelHelper.SelectedMode rather than in this class. It starts from the name saved
 * in ManagementUserSettings, falling back to Normal. Choosing an item sets SelectedView, which
 * moves the check mark, raises PropertyChanged, publishes OrderTransactionViewChangedEvent, and
 * then writes the view's name back to the settings.
 */
using Prism.Commands;
using System;
using System.Linq;
using LormeNix.Admin.UI.SystemConfig;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Management.Settings;
using LormeNix.Projects.UI.Events;
using Prism.Events;
using LormeNix.Fusion.Resources;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    /// <summary>
    /// Represents the context menu for managing the Order Transactions shown in the Projects Tree.
    /// </summary>
    public class OrderTransactionViewContextMenuViewModel : ContextMenuViewModel
    {
        /// <summary>
        /// The change view command.
        /// </summary>
        private readonly DelegateCommand<OrderTransactionViewSetting?> _changeViewCommand;
        /// <summary>
        /// SelectedView reads and writes this helper's SelectedMode, so the helper holds the
        /// current selection.
        /// </summary>
        private TreeLabelHelper _labelHelper;
        private readonly IEventAggregator _eventAggregator;
        private readonly ManagementUserSettings _managementUserSettings;

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderTransactionViewContextMenuViewModel"/> class.
        /// </summary>
        /// <param name="labelHelper"></param>
        /// <param name="eventAggregator"></param>
        /// <param name="managementUserSettings"></param>
        public OrderTransactionViewContextMenuViewModel(TreeLabelHelper labelHelper, IEventAggregator eventAggregator,
            ManagementUserSettings managementUserSettings) : base(Resource.ProjectTree_OrderTransactionNode_View)
        {
            // Created before CreateSubmenuItems because every item is given this command.
            _changeViewCommand = new DelegateCommand<OrderTransactionViewSetting?>(OnChangeView);
            _labelHelper = labelHelper;
            _eventAggregator = eventAggregator;
            _managementUserSettings = managementUserSettings;
            CreateSubmenuItems();

            // Writes to the helper directly and bypasses the SelectedView setter, so startup
            // publishes no event and saves nothing. UpdateSubmenuItems then checks the matching
            // item, which is why the items must already exist.
            _labelHelper.SelectedMode = GetLastOrderTransactionView();
            UpdateSubmenuItems();
        }

        /// <summary>
        /// Gets or sets the selected view.
        /// </summary>
        /// <value>The selected view.</value>
        public OrderTransactionViewSetting SelectedView
        {
            get => _labelHelper.SelectedMode;
            private set
            {
                // Choosing the view that is already selected changes nothing and publishes no
                // event, though OnChangeView still saves the settings.
                if (_labelHelper.SelectedMode != value)
                {
                    _labelHelper.SelectedMode = value;
                    UpdateSubmenuItems();
                    OnPropertyChanged(() => SelectedView);
                    // Published last, after the check mark and PropertyChanged have already been
                    // updated.
                    _eventAggregator.GetEvent<OrderTransactionViewChangedEvent>().Publish(new OrderTransactionViewChangedEventArgs());
                }
            }
        }

        public void SaveUserSettings()
        {            
            // Stores the enum name, such as "Normal", which GetLastOrderTransactionView parses
            // back at the next construction.
            _managementUserSettings.ProjectTreeOrderTransactionView = SelectedView.ToString();
        }

        /// <summary>
        /// Called when [change view].
        /// </summary>
        /// <param name="selectedView">The selected view.</param>
        private void OnChangeView(OrderTransactionViewSetting? selectedView)
        {
            // A null parameter is ignored, and nothing is saved.
            if (!selectedView.HasValue)
            {
                return;
            }          
            this.SelectedView = selectedView.Value;
            SaveUserSettings();
        }

        private void UpdateSubmenuItems()
        {
            // Clears the first checked item and then checks the one whose CommandParameter equals
            // SelectedView.
            var checkedMenuItem = SubmenuItems.FirstOrDefault(menuItem => menuItem.IsChecked);
            if (checkedMenuItem != null)
            {
                checkedMenuItem.IsChecked = false;
            }

            // CommandParameter holds the boxed enum set in CreateSubmenuItems, so Equals compares
            // it by type and value with the boxed SelectedView.
            var selectedMenuItem = SubmenuItems.FirstOrDefault(menuItem => menuItem.CommandParameter.Equals(SelectedView));
            if (selectedMenuItem != null)
            {
                selectedMenuItem.IsChecked = true;
            }
        }

        private OrderTransactionViewSetting GetLastOrderTransactionView()
        {
            var orderTransactionView = OrderTransactionViewSetting.Normal;
            var otView = _managementUserSettings.ProjectTreeOrderTransactionView;
            // A null setting means no view has been saved yet, so Normal is returned.
            if (otView != null)
            {
                // Passes the saved text to EnumHelper.Parse with Normal as the second argument.
                orderTransactionView = EnumHelper.Parse(otView, orderTransactionView);
            }
            return orderTransactionView;
        }
        
        /// <summary>
        /// Create submenu items.
        /// </summary>
        private void CreateSubmenuItems()
        {
            foreach (var orderTransactionView in Enum.GetValues(typeof(OrderTransactionViewSetting)).Cast<OrderTransactionViewSetting>())
            {
                // The enum value is both the first constructor argument and the command parameter,
                // which is what UpdateSubmenuItems matches against.
                var menuItem = new ContextMenuViewModel(orderTransactionView, _changeViewCommand, orderTransactionView);
                SubmenuItems.Add(menuItem);
            }
        }
    }
}
