/*
 * Holds an organization tree built from MMSController.DataHandle.BusinessCollection and tracks one
 * selected node. Setting Organization to a different node loads that organization by id through
 * the OrganizationManagerBC mapper, publishes OrganizationChangedEvent with this view model as
 * sender and then raises PropertyChanged. OnSelectionChanged accepts only nodes that have a block,
 * and IsPopupOpen tells the view whether the last selection was accepted, so the view must read it
 * after calling OnSelectionChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Linq;
using Unity;
using LormeNix.Common;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Common.UI.Events;
using LormeNix.Materials.Security;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;

namespace LormeNix.Materials.View.Navigation
{
    public class BusinessStructureViewModel : EmptyViewModel, IShellAware
    {
        private readonly IUnityContainer _container;
        private readonly MMSController _controller;
        private readonly Guid _shellId;
        private readonly List<OrganizationNode> _organizations;
        /// <summary>
        /// False at construction; afterwards true after a rejected selection and false after an
        /// accepted one, and only OnSelectionChanged changes it.
        /// </summary>
        bool _isPopupOpen;
        private OrganizationNode _organization;
        private ICommand _openSecurityCommand;

        public List<OrganizationNode> Organizations
        {
            get { return _organizations;}
        }

        public bool IsPopupOpen
        {
            get { return _isPopupOpen; }
        }

        public OrganizationNode Organization
        {
            get { return _organization; }
            set
            {
                // Reference comparison: assigning the node that is already selected loads nothing
                // and publishes no event.
                if (_organization != value)
                {
                    _organization = value;
                    IOrganization organization = ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration.Organization>().Get(_organization.Id);
                    _controller.Publish<OrganizationChangedEvent, OrganizationChangedEventArgs>(new OrganizationChangedEventArgs(this, organization));
                    OnPropertyChanged("Organization");
                }
            }
        }

        public ICommand OpenSecurityCommand
        {
            get { return _openSecurityCommand; }
            set { _openSecurityCommand = value; }
        }

        public BusinessStructureViewModel(IUnityContainer container, MMSController controller, Guid shellId)
        {
            _container = container;
            _controller = controller;
            _shellId = shellId;
            _organizations = OrganizationNode.CreateTree(MMSController.DataHandle.BusinessCollection).ToList();
            // The first list entry becomes the selection by writing the field, not the setter, so
            // no OrganizationChangedEvent is published for it; an empty list leaves the selection
            // null.
            _organization = _organizations.FirstOrDefault();
        }

        /// <summary>
        /// If no node has this id, the current selection is kept.
        /// </summary>
        public void Initialize(Guid organizationId)
        {
            OrganizationNode node = _organizations.FirstOrDefault(o => o.Id == organizationId);
            if (node != null)
                Organization = node;
        }

        public void OnSelectionChanged(OrganizationNode node)
        {
            // Rejection is assumed first, so a null node or one without a block leaves
            // Organization unchanged and IsPopupOpen true, which keeps the view's popup open.
            _isPopupOpen = true;

            if (node != null && node.HasBlock)
            {
                Organization = node;
                // Cleared only after the setter has published the change, so the view sees false
                // only for an accepted node.
                _isPopupOpen = false;
            }
        }

        public Guid ShellId
        {
            get { return _shellId; }
        }
    }
}
