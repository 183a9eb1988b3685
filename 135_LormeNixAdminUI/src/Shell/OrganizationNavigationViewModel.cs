/*
 * View model for the admin shell's navigation pane. It rebuilds the navigation model through
 * OrganizationNavigationModelBuilder when it is constructed and on every organization change, and
 * publishes OrganizationChangedEvent each time. A selection change is applied at once; a deferred
 * dispatcher call then asks the controller about unsaved changes and either publishes
 * SelectedItemChangedEvent or restores the previous item. It also shows or hides the business
 * hierarchy and facility delivery nodes whenever the controller's matching settings change.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using LormeNix.Admin.UI.Events;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Fusion.Model;
using LormeNix.Foundation.UI.Events;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.UI.Navigation;
using Prism.Commands;
using Prism.Events;

namespace LormeNix.Admin.UI.Shell
{
  public sealed class OrganizationNavigationViewModel : OrganizationNavigationViewModelBase
  {
    private NavigationItem _selectedNavigationItem;
    private OrganizationNavigationModelBuilder _navigationModelBuilder;
    private readonly IAdminController _controller;
    private readonly IEventAggregator _eventAggregator;
    private readonly INavigationNodeFactory _nodeFactory;
    private readonly DelegateCommand _loadedCommand;

    /// <summary>
    /// The model is built before the event handlers are attached, and the instance registers itself
    /// on the controller only as the last step.
    /// </summary>
    public OrganizationNavigationViewModel(IAdminController controller, IEventAggregator eventAggregator, INavigationNodeFactory nodeFactory, Guid shellId)
    {
      if (controller == null)
        throw new ArgumentNullException("controller");

      if (nodeFactory == null)
        throw new ArgumentNullException("nodeFactory");

      _controller = controller;
      _eventAggregator = eventAggregator;
      _nodeFactory = nodeFactory;
      _loadedCommand = new DelegateCommand(Loaded);

      Initialize(_controller.CurrentOrganization);

      _controller.CurrentOrganizationChanged += (sender, e) => ChangeOrganization(e);

      _controller.DisplayBusinessHierarchyNode.PropertyChanged += delegate(object sender, PropertyChangedEventArgs e) { UpdateBusinessHierarchyNode(); };
      _controller.DisplayFacilityDeliveryNode.PropertyChanged += delegate(object sender, PropertyChangedEventArgs e) { UpdateFacilityDeliveryNode(); };

      _controller.NavigationViewModel = this;
    }

    public OrganizationNavigationModelBuilder NavigationModelBuilder
    {
      get { return _navigationModelBuilder; }
    }
    public NavigationItem SelectedNavigationItem
    {
      get { return _selectedNavigationItem; }
      set
      {
        // Re-selecting the current item is ignored, and so is any parent-level item, so only child
        // nodes can become the selection.
        if (!ReferenceEquals(value, _selectedNavigationItem)
        && value.TheTierLevel != TierLevel.ParentLevel)
        {
          NavigationItem oldNavigationItem = _selectedNavigationItem;
          _selectedNavigationItem = value;
          OnPropertyChanged("SelectedNavigationItem");
          // The new selection is stored and announced first. The save prompt then runs later at
          // Normal priority on the calling thread's dispatcher, which lets it still revert the
          // selection.
          Dispatcher.CurrentDispatcher.BeginInvoke(
            new Action<NavigationItem, NavigationItem>(OnCancelSave),
            DispatcherPriority.Normal, _selectedNavigationItem, oldNavigationItem);
        }
      }
    }

    public ICommand LoadedCommand
    {
      get { return _loadedCommand; }
    }

    /// <summary>
    /// When PromptForSave(false) returns true, the selection is published with the item's module
    /// name and with its key as the group name. Otherwise the old item is restored through the
    /// field, which skips the setter and so does not prompt again. If there was no old item, the
    /// new one stays selected without being published.
    /// </summary>
    private void OnCancelSave(NavigationItem newNavigationItem, NavigationItem oldNavigationItem)
    {
      if (newNavigationItem != null)
      {
        if (_controller.PromptForSave(false))
        {
          var selectedItemChangedEventArgs = new SelectedItemChangedEventArgs(
            this, newNavigationItem, oldNavigationItem, _controller.ShellId,
            newNavigationItem.ModuleName) { GroupName = newNavigationItem.Key };
          _eventAggregator.GetEvent<SelectedItemChangedEvent>().Publish(selectedItemChangedEventArgs);
        }
        else
        {
          if (oldNavigationItem != null)
          {
            _selectedNavigationItem = oldNavigationItem;
            OnPropertyChanged(() => SelectedNavigationItem);
          }
        }
      }
    }

    private void ChangeOrganization(CurrentOrganizationChangedEventArgs args)
    {
      Initialize(_controller.CurrentOrganization);

      var setSelectedItem = false;
      // A non-empty navigation key that matches a node is selected directly, and selecting the
      // first node is skipped.
      if (args.NavigationKey != string.Empty)
      {
        var selectedItem = OrganizationNavigationModel.Lookup(args.NavigationKey);

        if (selectedItem != null)
        {
          SelectedNavigationItem = selectedItem;
          setSelectedItem = true;
        }
      }
      InitializeNodesForChangedOrganization(setSelectedItem);
    }

    private void Initialize(LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration.Organization organization)
    {
      // A new builder is made for every organization, and it receives this view model as the
      // parent for the factory's root node.
      _navigationModelBuilder = new OrganizationNavigationModelBuilder(organization, _nodeFactory, _controller, this);
      OrganizationNavigationModel = _navigationModelBuilder.Create();
      _eventAggregator.GetEvent<OrganizationChangedEvent>().Publish(new OrganizationChangedEventArgs(this, organization, this._controller.IsSingleFacility));
    }

    private void SelectFirstAccessibleNode()
    {
      // Takes the first top-level item and moves down to its first child if it has one. A
      // top-level item with no children is rejected by the setter.
      NavigationItem itemToSelect = OrganizationNavigationModel.NavigationItems.FirstOrDefault();
      if (itemToSelect != null && itemToSelect.ChildItems.Any())
      {
        itemToSelect = itemToSelect.ChildItems.First();
      }
      SelectedNavigationItem = itemToSelect;
    }

    private void UpdateBusinessHierarchyNode()
    {
      // The node is hidden only for a single facility whose business hierarchy is not activated.
      // The lookup returns null when the node was never built, for example when its key was
      // filtered out.
      var shouldHide = _controller.IsSingleFacility && !ApplicationModel.SystemSetting.IsBusinessHierarchyActivated;
      var businessHierarchy = OrganizationNavigationModel.Lookup("Business Hierarchy");
      if (businessHierarchy != null)
      {
        businessHierarchy.IsItemHidden = shouldHide;
      }
    }

    private void UpdateFacilityDeliveryNode()
    {
      // Holds the suppression result for delivery management at operating company level, so the
      // node is hidden when the feature is suppressed.
      var hasLicensedModuleForDelivery = new FeatureSuppressionSettingsHelper().GetIsSuppressed(null, FeatureSuppressionTypes.DeliveryManagement, FeatureSuppressionLevel.OperatingCompany);
      var facilityDelivery = OrganizationNavigationModel.Lookup("FacilityDelivery");
      if (facilityDelivery != null)
        facilityDelivery.IsItemHidden = hasLicensedModuleForDelivery;
    }

    private void Loaded()
    {
      // On load, the first accessible node is always selected.
      InitializeNodesForChangedOrganization(false);
    }

    private void InitializeNodesForChangedOrganization(Boolean selectedNavigationItemAlreadySelected)
    {
      // Selection runs before the visibility updates, both on load and after an organization
      // change.
      if (!selectedNavigationItemAlreadySelected)
      {
        SelectFirstAccessibleNode();
      }

      UpdateBusinessHierarchyNode();
      UpdateFacilityDeliveryNode();
    }

    public override void SetSelectedNavigationItem(NavigationItem navigationItem)
    {
      // Goes through the property setter, so the same guards and the same save prompt apply.
      SelectedNavigationItem = navigationItem;
    }
  }
}
