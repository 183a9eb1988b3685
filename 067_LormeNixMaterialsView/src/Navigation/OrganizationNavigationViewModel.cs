/*
 * Owns one shell's navigation model and its selected item. At construction it subscribes to
 * OrganizationChangedEvent, keeping only events whose organization is non-null and whose sender is
 * a BusinessStructureViewModel. Each such event rebuilds the model when the organization id
 * differs, tries to reselect the previously selected item by key and updates the single-facility
 * setting. Selection through SelectedNavigationItem or SetSelectedNavigationItem can publish
 * SelectedItemChangedEvent, while JumpToItem only updates the binding.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.Navigation;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Materials.View.Navigation
{
    public sealed class OrganizationNavigationViewModel : OrganizationNavigationViewModelBase, IShellAware
    {
        private readonly MMSController _controller;
        private readonly INavigationNodeFactory _mmsNodeFactory;
        private NavigationItem _selectedNavigationItem;
        private Guid _shellId;

        public NavigationItem SelectedNavigationItem
        {
            get { return _selectedNavigationItem; }
            set
            {
                if (value != _selectedNavigationItem)
                {
                    // Built before the field is overwritten so that it carries the old item as the
                    // previous selection.
                    var selectedItemChangedEventArgs = new SelectedItemChangedEventArgs(this, value,
                                                                _selectedNavigationItem, ShellId, (typeof(MMSModule).FullName));
                    _selectedNavigationItem = value;
                    base.OnPropertyChanged(() => SelectedNavigationItem);

                    // The root node (TierLevel.Tier1) and null never publish
                    // SelectedItemChangedEvent; they only update the binding.
                    if (value != null && value.TheTierLevel != TierLevel.Tier1)
                    {
                        _controller.Publish<SelectedItemChangedEvent, SelectedItemChangedEventArgs>(selectedItemChangedEventArgs);
                    }
                }
            }
        }

        
        public Guid ShellId
        {
            get { return _shellId; }
        }

        public OrganizationNavigationViewModel(MMSController controller, INavigationNodeFactory mmsNodeFactory, Guid shellId)
        {
            if (controller == null)
                throw new ArgumentNullException("controller");

            if (mmsNodeFactory == null)
                throw new ArgumentNullException("mmsNodeFactory");

            _controller = controller;
            _shellId = shellId;
            _mmsNodeFactory = mmsNodeFactory;


            _controller.Subscribe<OrganizationChangedEvent, OrganizationChangedEventArgs>(
                OnOrganizationChanged,
                args => args.Organization != null && args.Sender is BusinessStructureViewModel);
            
        }

        public void Initialize(Organization organization)
        {
            if (IsNewNavigationModelRequired(organization))
            {
                // The factory receives this view model as its parent and may call
                // SetSelectedNavigationItem back while building, before
                // OrganizationNavigationModel has been replaced.
                var materialNavigationItem = _mmsNodeFactory.CreateRootNode(organization, this);
                // A null root from the factory yields a model with no items rather than one
                // holding a null item.
                OrganizationNavigationModel = new OrganizationNavigationModel(organization, materialNavigationItem == null ? Enumerable.Empty<NavigationItem>() : new[] { materialNavigationItem });
            }
        }

        public override void SetSelectedNavigationItem(NavigationItem navigationItem)
        {
            SelectedNavigationItem = navigationItem;
        }

        internal void JumpToItem(NavigationItem item)
        {
            if (item != null)
            {
                _selectedNavigationItem = item;
                base.OnPropertyChanged(() => SelectedNavigationItem);
            }
        }

        private void OnOrganizationChanged(OrganizationChangedEventArgs args)
        {
            // The key is captured before Initialize because the factory can change the selection
            // while it builds the new tree.
            var currentNavigationItemKey = SelectedNavigationItem != null ? SelectedNavigationItem.Key : null;

            // The cast yields null for an IOrganization that is not an Organization, and
            // Initialize then leaves the model as it is.
            Initialize(args.Organization as Organization);

            // Example: with Item Master selected and the new organization also granting it, Lookup
            // returns the new tree's node with the same key, and selecting it publishes
            // SelectedItemChangedEvent; if the key is absent, the current selection stays.
            if (SelectedNavigationItem != null)
            {
                var item = OrganizationNavigationModel.Lookup(currentNavigationItemKey);
                if (item != null)
                {
                    SelectedNavigationItem = item;
                }
            }

            // Runs for every received event, even when the organization id was unchanged and no
            // model was rebuilt.
            MaterialManagementUIHelpers.SetMaterialModelSingleFacilityProperty(args.IsSingleFacility);
        }

        private bool IsNewNavigationModelRequired(Organization organization)
        {
            // A null organization never triggers a rebuild; otherwise one is needed when there is
            // no model yet or its organization id differs, so the same organization twice keeps
            // the existing tree.
            return organization != null && (OrganizationNavigationModel == null || !OrganizationNavigationModel.Organization.Id.Equals(organization.Id));
        }
    }
}
