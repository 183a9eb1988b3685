using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Shared;
using LormeNix.Projects.UI.Shared.Tracking;
using Prism.Commands;
using Prism.Events;

namespace LormeNix.Projects.UI.Groups
{
    /// <summary>
    /// The base of the groups screens (structure, project, supplier and invoice groups): the
    /// group the shell's tree has selected, edited on its clone, with the list of available
    /// items and the list of the group's assigned items, and the commands the groups control
    /// (<see cref="DxGroupsUC"/>) raises when items are dragged between and within them.
    /// </summary>
    public abstract class GroupViewModel : RestrictableViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly ICommonDialogService _commonDialogService;
        private readonly IProjectsDialogService _projectsDialogService;
        private readonly NewService _newService;
        private readonly UserDefinedValuesHelper _userDefinedValuesHelper;
        protected readonly GroupService _groupService;
        private readonly AuditManager _auditManager;
        private readonly DefaultTrackingPointMessenger _trackingPointMessenger;
        private readonly Group _group;
        private readonly DelegateCommand<Tuple<object, int>> _addToAssignedGroupCommand;
        private readonly DelegateCommand<object> _removeFromAssignedGroupCommand;
        private readonly DelegateCommand<Tuple<int, int>> _moveWithinGroupCommand;
        private readonly DelegateCommand _groupChangesCompleteCommand;
        private readonly DelegateCommand<bool?> _showSpecialOrdersOnlyCommand;
        private string _availableGroupsHeader;
        private string _assignedGroupsHeader;
        private string _itemDetailsHeader;
        private bool _showSpecialOrdersOnly;

        protected GroupViewModel(IProjectsController controller, IStructureService structureService, IEventAggregator eventAggregator, ICommonDialogService commonDialogService, IProjectsDialogService projectsDialogService, NewService newService, string availableGroupsHeader, string assignedGroupsHeader, UserDefinedValuesHelper userDefinedValuesHelper, GroupService groupService, AuditManager auditManager, DefaultTrackingPointMessenger trackingPointMessenger, Group group = null)
            : base(controller, structureService, eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _commonDialogService = commonDialogService;
            _projectsDialogService = projectsDialogService;
            _newService = newService;
            _availableGroupsHeader = availableGroupsHeader;
            _assignedGroupsHeader = assignedGroupsHeader;
            _userDefinedValuesHelper = userDefinedValuesHelper;
            _groupService = groupService;
            _auditManager = auditManager;
            _trackingPointMessenger = trackingPointMessenger;

            // The screen edits the group it is given (the invoicing screens' own invoice group),
            // else the clone of the group that the shell's tree has selected; the cached group
            // stays as loaded until the shell saves.
            _group = group ?? controller.ClonedSelectedEntity as Group;

            _addToAssignedGroupCommand = new DelegateCommand<Tuple<object, int>>(AddToAssignedGroup, CanAddToAssignedGroup);
            _removeFromAssignedGroupCommand = new DelegateCommand<object>(RemoveFromAssignedGroup, CanRemoveFromAssignedGroup);
            _moveWithinGroupCommand = new DelegateCommand<Tuple<int, int>>(MoveWithinGroup);
            _groupChangesCompleteCommand = new DelegateCommand(AfterAssignedGroupChangesCompleted);
            _showSpecialOrdersOnlyCommand = new DelegateCommand<bool?>(HandleShowSpecialOrdersOnly);

            controller.CurrentLevelSaved += PostShellSave;
        }

        /// <summary>
        /// The group the screen edits.
        /// </summary>
        public Group Group => _group;

        public IEventAggregator EventAggregator => _eventAggregator;

        public ICommonDialogService CommonDialogService => _commonDialogService;

        public IProjectsDialogService ProjectsDialogService => _projectsDialogService;

        public NewService NewService => _newService;

        public UserDefinedValuesHelper UserDefinedValuesHelper => _userDefinedValuesHelper;

        public GroupService GroupService => _groupService;

        public AuditManager AuditManager => _auditManager;

        public DefaultTrackingPointMessenger TrackingPointMessenger => _trackingPointMessenger;

        /// <summary>
        /// The facility of the project the group is in (the invoice screens price, tax and name
        /// payment terms by it).
        /// </summary>
        public LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility Facility => Controller.CachedCurrentProject.Facility;

        /// <summary>
        /// The groups' manager controller.
        /// </summary>
        public GroupManagerBC GroupManagerBC => ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>();

        public string AvailableGroupsHeader
        {
            get { return _availableGroupsHeader; }
            set { SetObject(ref _availableGroupsHeader, value); }
        }

        public string AssignedGroupsHeader
        {
            get { return _assignedGroupsHeader; }
            set { SetObject(ref _assignedGroupsHeader, value); }
        }

        /// <summary>
        /// The header over the grid of the selected item's details.
        /// </summary>
        public string ItemDetailsHeader
        {
            get { return _itemDetailsHeader; }
            set { SetObject(ref _itemDetailsHeader, value); }
        }

        /// <summary>
        /// Whether the group's reference may be edited: not while the group is locked, restricted,
        /// archived or purged.
        /// </summary>
        public virtual bool IsReferenceEditable => Group != null && !IsLockedOrRestricted;

        /// <summary>
        /// Whether the available items show only special order items.
        /// </summary>
        public virtual bool ShowSpecialOrdersOnly
        {
            get { return _showSpecialOrdersOnly; }
            set
            {
                if (_showSpecialOrdersOnly != value)
                {
                    _showSpecialOrdersOnly = value;
                    OnPropertyChanged(nameof(ShowSpecialOrdersOnly));
                }
            }
        }

        public ICommand AddToAssignedGroupCommand => _addToAssignedGroupCommand;

        public ICommand RemoveFromAssignedGroupCommand => _removeFromAssignedGroupCommand;

        public ICommand MoveWithinGroupCommand => _moveWithinGroupCommand;

        public ICommand GroupChangesCompleteCommand => _groupChangesCompleteCommand;

        public ICommand ShowSpecialOrdersOnlyCommand => _showSpecialOrdersOnlyCommand;

        /// <summary>
        /// Loads the group's user defined values (the view does it once, when first loaded).
        /// </summary>
        public void SetUserDefinedValues()
        {
            RefreshUserDefinedValues();
        }

        /// <summary>
        /// Reads the group's user defined values again, as its facility configures them.
        /// </summary>
        protected void RefreshUserDefinedValues()
        {
            if (Group != null && _userDefinedValuesHelper != null)
            {
                _userDefinedValuesHelper.AssignUserDefinedValues(Group, Controller.CachedCurrentProject?.Facility);
            }
        }

        /// <summary>
        /// Reads the group's lists again.
        /// </summary>
        public virtual void Refresh()
        {
            RefreshView();
        }

        protected abstract void RefreshView();

        protected abstract void AddToAssignedGroup(Tuple<object, int> groupAndIndex);

        protected abstract void RemoveFromAssignedGroup(object o);

        protected abstract void MoveWithinGroup(Tuple<int, int> moveIndexes);

        protected virtual bool CanAddToAssignedGroup(Tuple<object, int> groupAndIndex)
        {
            return !IsLockedOrRestricted;
        }

        protected virtual bool CanRemoveFromAssignedGroup(object o)
        {
            return !IsLockedOrRestricted;
        }

        /// <summary>
        /// After a drop into or out of the group: the shell learns that the group changed.
        /// </summary>
        protected virtual void AfterAssignedGroupChangesCompleted()
        {
            if (Group != null)
            {
                Controller.SignalEntityAsUpdated(Group.GetType());
            }
        }

        protected virtual void HandleShowSpecialOrdersOnly(bool? showSpecialOrdersOnly)
        {
            ShowSpecialOrdersOnly = showSpecialOrdersOnly ?? false;
            RefreshView();
        }

        public override void Cleanup()
        {
            Controller.CurrentLevelSaved -= PostShellSave;
            base.Cleanup();
        }

        /// <summary>
        /// After the shell saved: the screen shows the saved group.
        /// </summary>
        protected virtual void PostShellSave(object sender, ResultInfo saveResult)
        {
            HasChanges = false;
            Refresh();
        }

        /// <summary>
        /// Gives the items of the group items the production group's work station as their
        /// assembly work station: the items of the group's structure (the production group's
        /// parent, in the shell's cloned transaction) that the group items name. The items are
        /// saved with the transaction.
        /// </summary>
        protected void SetAssemblyWorkstationForItem(Guid? workStationId, Guid structureId, IEnumerable<GroupItem> groupItems)
        {
            var structure = Controller.ClonedCurrentOrderTransaction?.Structures.FirstOrDefault(s => s.Id == structureId);
            if (structure == null || groupItems == null)
            {
                return;
            }

            var itemIds = new HashSet<Guid>(groupItems.Select(groupItem => groupItem.ItemId));
            foreach (var item in structure.Items.Where(item => itemIds.Contains(item.Id)))
            {
                item.AssemblyWorkStationId = workStationId;
            }
        }
    }
}
