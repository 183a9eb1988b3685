/*
 * Shows the audit history tree for the controller's selected entity in a view whose activation is
 * tracked through IActiveAware. Each time the view becomes active, the tree is rebuilt, but only
 * if the current user holds Read on the audit-tracking permission. The audit configurations are
 * loaded on the first permitted refresh and then reused for every later rebuild.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using LormeNix.Foundation.UI.Events;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.BusinessManagers;
using LormeNix.Infrastructure.AuditTracking.Configuration;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.Projects.UI.Services;
using Prism;
using Prism.Events;

namespace LormeNix.Projects.UI.Shared
{
    public class AuditHistoryViewModel : RestrictableViewModel, IActiveAware
    {
        private readonly IProjectsController _controller;
        private IAuditConfigurationManager _configurationManager;
        private IEnumerable<AuditConfigurationInfo> _auditConfigurations;
        private IEnumerable<AuditHistoryNode> _auditHistoryNodes;
        private bool _isActive;

        public AuditHistoryViewModel(IEventAggregator eventAggregator, IProjectsController controller, IStructureService structureService)
            : base(controller, structureService, eventAggregator)
        {
            _controller = controller;
            // Starts with an empty list so bindings see a non-null collection before the first
            // activation.
            _auditHistoryNodes = new List<AuditHistoryNode>();
        }

        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                // Set reports a change only when the value differs, so assigning the current value
                // neither refreshes nor raises IsActiveChanged.
                if (Set(ref _isActive, value))
                {
                    OnIsActiveChanged(new EventArgs());
                }
            }
        }

        public IEnumerable<AuditHistoryNode> AuditHistoryNodes
        {
            get
            {
                return _auditHistoryNodes;
            }
            private set
            {
                SetObject(ref _auditHistoryNodes, value);
            }
        }

        public event EventHandler IsActiveChanged;

        private void OnIsActiveChanged(EventArgs e)
        {
            // The tree is rebuilt only on activation, while IsActiveChanged is raised for both
            // activation and deactivation.
            if (IsActive)
            {
                Refresh();
            }
            IsActiveChanged.RaiseEvent(this, e);
        }

        private void Refresh()
        {
            if (DisplayAuditHistory())
            {
                // Both fields stay null until the first refresh that passes the permission check,
                // so the configurations are fetched once and then cached for this instance.
                if (_configurationManager == null && _auditConfigurations == null)
                {
                    _configurationManager = new AuditConfigurationManager(ManagerBCMapper.Instance.GetManagerBC<AuditTrackingConfigurationManagerBC, AuditTrackingConfiguration>(), 
                        BusinessObjectManager.GetDataProviders());
                    _auditConfigurations = _configurationManager.GetConfigurations();
                }

                // The wait cursor covers the synchronous tree build and is cleared afterwards.
                Mouse.OverrideCursor = Cursors.Wait;
                AuditHistoryNodes = AuditHistoryTreeBuilder.GetAuditHistoryTree(_controller.ClonedSelectedEntity, _auditConfigurations);
                Mouse.OverrideCursor = null;
            }
        }

        private bool DisplayAuditHistory()
        {
            Privilege permission = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.ViewAuditTracking, null);
            // The mask keeps only the Read bits, so a privilege that includes Read alongside other
            // flags still passes, while one lacking Read fails.
            return Privilege.Read == (permission & Privilege.Read);
        }
    }
}
