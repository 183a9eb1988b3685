using LormeNix.Admin.UI.Services;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.SecurityLogic;
using LormeNix.Common.UI.Events;
using LormeNix.Management.Common.UI.Interfaces;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.Resources;
using Prism.Commands;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Unity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.LogonComponent.BusinessLogic;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Admin.UI.Shared
{
    public class AssignedRolesViewModel : EmptyViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly PermissionService _permissionService;
        private readonly IAdminController _controller;
        private readonly DelegateCommand _addRolesCommand;
        private readonly DelegateCommand _removeRolesCommand;
        private readonly DelegateCommand _selectedRolesChangedCommand;
        private readonly ICommand _selectedQualifierChangedCommand;
        private readonly DelegateCommand _toggleRoleOnAllFacilitiesCommand;
        private readonly ICommand _toggleRoleOnFacilityCommand;
        private readonly List<Guid?> _selectedQualifiers = new List<Guid?>();
        private readonly FacilityManagerBC _facilityManagerBC = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility>();
        private readonly ObservableCollection<IAssociationWithRole> _assignedRoles;
        private readonly ObservableCollection<Role> _uniqueRoles;
        private readonly ObservableCollection<Role> _selectedRoles = new ObservableCollection<Role>();

        private object _model;
        private Guid? _userHomeFacilityId;
        private IList<Guid?> _facilitiesIds;
        private bool? _isRoleInAll = false;
        private bool _isRoleInAllEnabled;

        public AssignedRolesViewModel(IEventAggregator eventAggregator, PermissionService permissionService, IAdminController controller)
        {
            _controller = controller;
            _eventAggregator = eventAggregator;
            _permissionService = permissionService;
            _addRolesCommand = new DelegateCommand(OnAddRoles);
            _removeRolesCommand = new DelegateCommand(OnRemoveRoles);
            _selectedRolesChangedCommand = new DelegateCommand(OnSelectedRolesChanged);
            _selectedQualifierChangedCommand = new DelegateCommand<object>(OnSelectedQualifierChanged);
            _toggleRoleOnAllFacilitiesCommand = new DelegateCommand(OnToggleRoleOnAllFacilities);
            _toggleRoleOnFacilityCommand = new DelegateCommand<bool?>(OnToggleRoleOnFacility);

            _assignedRoles = new ObservableCollection<IAssociationWithRole>();
            _uniqueRoles = new ObservableCollection<Role>();
        }

        /// <summary>
        /// Container for the dependent model e.g. users, groups
        /// </summary>
        protected object Model
        {
            get { return _model; }
            private set { _model = value; }
        }

        /// <summary>
        /// Returns list of Facilities
        /// </summary>
        public IList<Guid?> FacilitiesIds
        {
            get { return _facilitiesIds; }
            private set
            {
                SetObject(ref _facilitiesIds, value, nameof(FacilitiesIds));
                // The all-facilities checkbox is enabled only when at least one facility exists
                // for the selected roles.
                IsRoleInAllEnabled = _facilitiesIds != null && _facilitiesIds.Any();
            } 
        }

        /// <summary>
        /// Is the system flagged as single facility or not.
        /// </summary>
        public bool IsSingleFacility
        {
            get { return _controller.IsSingleFacility; }
        }

        /// <summary>
        /// The roles that the <see cref="UniqueRoles"/> are being added to or removed from
        /// Not to be confused with <see cref="UniqueRoles"/> which holds the unique roles (1:1)
        /// </summary>
        public ObservableCollection<IAssociationWithRole> AssignedRoles
        {
            get { return _assignedRoles; }
        }

        /// <summary>
        /// Holds the assigned roles to a model (uniquely e.g. 1:1)
        /// </summary>
        public ObservableCollection<Role> UniqueRoles
        {
            get { return _uniqueRoles; }
        }

        /// <summary>
        /// Holds the selected <see cref="Role"/>'s in <see cref="UniqueRoles"/>
        /// </summary>
        public ObservableCollection<Role> SelectedRoles
        {
            get { return _selectedRoles; }
        }

        public ICommand AddRolesCommand
        {
            get { return _addRolesCommand; }
        }

        public ICommand RemoveRolesCommand
        {
            get { return _removeRolesCommand; }
        }

        public ICommand SelectedRolesChangedCommand
        {
            get { return _selectedRolesChangedCommand; }
        }

        public ICommand SelectedQualifierChangedCommand
        {
            get { return _selectedQualifierChangedCommand; }
        }

        public ICommand ToggleRoleOnAllFacilitiesCommand
        {
            get { return _toggleRoleOnAllFacilitiesCommand; }
        }

        public ICommand ToggleRoleOnFacilityCommand
        {
            get { return _toggleRoleOnFacilityCommand; }
        }

        /// <summary>
        /// Used to check if the selected roles are assigned against any qualifier. If false or null, it means it is not assigned against any qualifier. 
        /// Should be notnull when uniquerolse are selected
        /// </summary>
        public bool? IsRoleInAll
        {
            get
            {
                return _isRoleInAll;
            }
            set
            {
                Set(ref _isRoleInAll, value);
            }
        }

        public bool IsRoleInAllEnabled
        {
            get
            {
                return _isRoleInAllEnabled;
            }
            set
            {
                Set(ref _isRoleInAllEnabled, value);
            }
        }

        /// <summary>
        /// If the model has context for the current user, this can be passed to the method so the System Manager role always cannot be applied to a facility
        /// which the user does not have an assignment for.
        /// </summary>
        /// <param name="model"><see cref="ApplicationGroup"/>, <see cref="User"/> expected - <see cref="SecurityFrameworkEntity"/>that has roles you wish to display</param>
        /// <param name="userHomeFacilityId"><see cref="Guid"/> relevant to the current context of the dialog</param>
        public void ResetModel(object model, Guid? userHomeFacilityId = null)
        {
            Model = model;
            _userHomeFacilityId = userHomeFacilityId;

            // A null model clears the role list and facility template but leaves _assignedRoles
            // untouched.
            if (model == null)
            {
                UniqueRoles.Clear();
                FacilitiesIds = null;
                return;
            }

            IEnumerable<IAssociationWithRole> associatedRoles;

            if (model is ApplicationGroup)
            {
                // The associations are copied into _assignedRoles, so edits stay in this view
                // model until SaveChangesToModel pushes them back.
                associatedRoles = ((ApplicationGroup)model).AssignedRoles.Cast<IAssociationWithRole>();
            }
            else if (model is User)
            {
                associatedRoles = ((User)model).AssignedRoles.Cast<IAssociationWithRole>();
            }
            else
            {
                throw new ArgumentException("Model passed has to be an ApplicationGroup or UserAccount");
            }

            _assignedRoles.Clear();
            foreach (IAssociationWithRole associatedRole in associatedRoles)
            {
                _assignedRoles.Add(associatedRole);
            }

            // Get Unique Roles assigned - But only the 1:1 unique Roles - We do not wish to include duplicates
            IEnumerable<IGrouping<Guid, IAssociationWithRole>> query = from associateRole in _assignedRoles
                                                                       group associateRole by associateRole.RoleId;

            var rmbc = ManagerBCMapper.Instance.GetManagerBC<RoleManagerBC, Role>();
            // Each distinct role id costs one lookup through RoleManagerBC, done lazily while the
            // loop below runs.
            IEnumerable<Role> result = query.Select(group => rmbc.Get(group.Key));

            _uniqueRoles.Clear();
            foreach (Role item in result)
            {
                _uniqueRoles.Add(item);
            }

            // Refreshes the facility template and corner status from the current selection only
            // when there are roles to show.
            if (_uniqueRoles.Any())
            {
                OnSelectedRolesChanged();
            }
        }

        public void SaveChangesToModel()
        {
            if (Model == null)
            {
                return;
            }

            if (Model is ApplicationGroup)
            {
                // The Cast throws if any association is not of the model's own association type;
                // CreateNewQualifierAssignment always builds the matching type.
                Infrastructure.SecurityFramework.BC.ApplicationGroupBC.ReplaceRoles((ApplicationGroup)Model, _assignedRoles.Cast<ApplicationGroupRole>());
            }
            else if (Model is User)
            {
                // If we call ApplicationGroupBC.ReplaceRoles, it will replace all the roles in database which is not a right approach 
                // because when user want to cancel the dialog window, it will still change the result of RoleAssociate to database.
                UserBC.ReplaceAssignedRoles((User)Model, _assignedRoles.Cast<UserRole>());
            }
        }

        /// <summary>
        /// Sets up the <see cref="FacilitiesIds"/> to be displayed in the UI. This list will determine how many checkboxes will be created for
        /// the UI. It is like a template for checkboxes which will be on the UI for editing.
        /// </summary>
        private void OnSelectedRolesChanged()
        {
            // Order matters: FacilitiesIds must be rebuilt first, since both the
            // selected-qualifier reset and the all-facility status read it.
            FacilitiesIds = GenerateRoleQualifierTemplates(SelectedRoles.Select(role => role.Id));
            // Passing FacilitiesIds, an IList of Guid?, is not an IList of object, so the cast in
            // OnSelectedQualifierChanged yields null and the selection is simply cleared.
            OnSelectedQualifierChanged(FacilitiesIds);
            IsRoleInAll = GetIsInAllFacilityStatus();
        }

        /// <summary>
        /// Stores the currently selected qualifiers
        /// </summary>
        /// <param name="parameter">List of the selected qualifier ids</param>
        private void OnSelectedQualifierChanged(object parameter)
        {
            // The parameter arrives from the view as a list of boxed ids; anything else, including
            // null, clears the selection.
            IList<object> selectedQualifiers = parameter as IList<object>;
            _selectedQualifiers.Clear();

            if (selectedQualifiers == null || selectedQualifiers.Count == 0)
            {
                return;
            }

            _selectedQualifiers.AddRange(selectedQualifiers.Cast<Guid?>());
        }

        /// <summary>
        /// Removes the <see cref="SelectedRoles"/> from the <see cref="UniqueRoles"/>. 
        /// Removes all the previous <see cref="IAssociationWithRole"/>assignments for the <see cref="SecurityFrameworkEntity"/> found in <see cref="Model"/>
        /// </summary>
        private void OnRemoveRoles()
        {
            if (SelectedRoles.Any())
            {
                #region Check maintenance mode permission
                if (Model is User user)
                {
                    bool hasSelectedRolesSystemMantPermission = SelectedRoles.Any(r => r.RolePermissions.Any(rp => rp.PermissionEntityId == InfrastructureSecurityRegistrar.SystemPermissionId));
                    // Except compares role references, so this relies on the selected Role
                    // instances being the same objects held in UniqueRoles.
                    bool hasAfterRemoveRolesSystemMantPermission = UniqueRoles.Except(SelectedRoles).Any(r => r.RolePermissions.Any(rp => rp.PermissionEntityId == InfrastructureSecurityRegistrar.SystemPermissionId));

                    // Blocks only when the removal would strip the last role carrying the system
                    // maintenance permission from this user and the user holds that permission by
                    // no other route; otherwise removal goes ahead unchecked.
                    if (hasSelectedRolesSystemMantPermission && !hasAfterRemoveRolesSystemMantPermission && !_permissionService.DoesUserPermissionHaveMaintenanceModePermission(user))
                    {
                        // Check does other users have mainteance mode permission
                        if (!_permissionService.DoesOtherUserHaveMaintenanceModePermission(new Guid[] { user.Id }, out List<User> users))
                        {
                            MessageBoxEx.ShowWarningMessage(Resource.Permission_MaintenanceMode_CanNotRemove, string.Empty);
                            return;
                        }

                        _permissionService.DisplayUsersHaveMaintenanceModePermission(users);
                    }
                }
                #endregion

                // Ids are captured before UniqueRoles is edited, because SelectedRoles is
                // typically bound to the UI selection and can empty itself once the selected items
                // leave UniqueRoles.
                Guid[] removedRoleIds = SelectedRoles.Select(role => role.Id).ToArray();

                // Remove the unique roles
                Array.ForEach(SelectedRoles.ToArray(), role => UniqueRoles.Remove(role));

                // Remove the associations which will reside in the model
                Array.ForEach(_assignedRoles.Where(roleAssociate => removedRoleIds.Contains(roleAssociate.RoleId)).ToArray(),
                    removedRoleAssociate => _assignedRoles.Remove(removedRoleAssociate));

                RaiseHasChanges();
            }
        }

        /// <summary>
        /// Allows the user to get a list of <see cref="Role"/>'s to assign to the <see cref="SecurityFrameworkEntity"/> in <see cref="Model"/>
        /// If a role already exists in <see cref="UniqueRoles"/>, the user may only be picking <see cref="Role"/>'s they already have.
        /// </summary>
        private void OnAddRoles()
        {
            IEnumerable<Role> roles = _permissionService.ShowRoleSelectionListDialog();

            // A cancelled dialog (null) or empty pick changes nothing and raises no change
            // notification.
            if (roles != null && roles.Any())
            {
                AddRolesToBeAssociatedWithModel(roles);
                RaiseHasChanges();
            }
        }

        /// <summary>
        /// Adds or removes the associated <see cref="Role"/>'s in <see cref="SelectedRoles"/> to be aligned with toggled <see cref="SelectedQualifierChangedCommand"/>
        /// </summary>
        private void OnToggleRoleOnAllFacilities()
        {
            if (FacilitiesIds == null || !FacilitiesIds.Any())
            {
                return;
            }

            // A null IsRoleInAll is the mixed state; clicking it then changes no associations and
            // only refreshes the binding.
            if (IsRoleInAll != null)
            {
                foreach (var item in FacilitiesIds)
                {
                    // Every facility in the template is set to the same state for all selected
                    // roles; null ids are skipped because they cannot be qualifiers.
                    if (item != null)
                        AddRemoveQualifier(_selectedRoles, item.Value, (bool)IsRoleInAll);
                }
            }

            OnPropertyChanged(() => SelectedRoles);
        }

        /// <summary>
        /// Adds or removes the associated <see cref="Role"/>'s in <see cref="SelectedRoles"/> to be aligned with toggled <see cref="SelectedQualifierChangedCommand"/>
        /// </summary>
        /// <param name="isChecked">Status is <see cref="Nullable"/> to account for <see cref="UniqueRoles"/> selected which may exist and not exist across multiple qualifiers</param>
        private void OnToggleRoleOnFacility(bool? isChecked)
        {
            // A null isChecked comes from a three-state checkbox in its mixed state and is
            // ignored, as is a toggle with no facility selected.
            if (!isChecked.HasValue || _selectedQualifiers == null || _selectedQualifiers.Count == 0)
            {
                return;
            }

            foreach (var item in _selectedQualifiers)
            {
                if (item != null)
                    AddRemoveQualifier(_selectedRoles, item.Value, (bool)isChecked);
            }

            // Recomputed after each single-facility toggle so the corner checkbox reflects the new
            // mix.
            IsRoleInAll = GetIsInAllFacilityStatus();
        }

        /// <summary>
        /// Sends a global <see cref="EventAggregator"/> notification with the <see cref="DataChangedEventArgs"/>
        /// </summary>
        private void RaiseHasChanges()
        {
            // Publishes with this view model as sender and the controller's shell id so listeners
            // can tell which shell has unsaved changes.
            _eventAggregator.GetEvent<DataChangedEvent>().Publish(new DataChangedEventArgs(this, null, _controller.ShellId));
        }

        /// <summary>
        /// Generates a list representing the Qualifiers that the <see cref="Role"/>s can have assigned against.
        /// E.g. FacilityIds. <see cref="SecurityFrameworkEntity"/>s have <see cref="IAssociationWithRole"/>s which
        /// pair a <see cref="Role"/> with a qualifier. This method gathers the unique Qualifiers (FacilityIds) that 
        /// the <see cref="Role"/>s could have an association. If List has 2 items, and three roles are selected to check we expect 6 checkboxes to be generated.
        /// Role 1: Facility 1 and Facility 2
        /// Role 2: Facility 1 and Facility 2
        /// Role 3: Facility 1 and Facility 2
        /// </summary>
        /// <param name="roleIds">Intented to be the ids of <see cref="Role"/></param>
        /// <returns>A list of qualifiers only. e.g. FacilityIds</returns>
        private IList<Guid?> GenerateRoleQualifierTemplates(IEnumerable<Guid> roleIds)
        {
            var uniqueQualifiers = new List<Guid?>();

            foreach (Guid roleId in roleIds)
            {
                // The Contains filter is evaluated lazily during AddRange, so ids already gathered
                // from earlier roles are dropped; duplicates within one role's result rely on
                // GetUniqueQualifiers returning distinct ids. Example: roles with facilities {A,
                // B} and {B, C} give A, B, C.
                IEnumerable<Guid> qualifierIds = SecurityAPI.Instance.GetUniqueQualifiers(roleId).Where(q => uniqueQualifiers.Contains(q) == false);
                uniqueQualifiers.AddRange(qualifierIds.Cast<Guid?>());
            }
            return uniqueQualifiers;
        }

        /// <summary>
        /// Creates the correct assignment to be added to the parent of type <see cref="SecurityFrameworkEntity"/>, but is not added at the same time.
        /// This method should build the correct <see cref="IAssociationWithRole"/> and return it for use.
        /// </summary>
        /// <param name="roleId"><see cref="Guid"/> to be assigned</param>
        /// <returns>a type of <see cref="IAssociationWithRole"/></returns>
        private IAssociationWithRole CreateNewQualifierAssignment(Guid roleId)
        {
            IAssociationWithRole roleAssociate = null;
            // The cast runs before the type check, so a model that is not a BaseEntity throws
            // InvalidCastException rather than the ArgumentException below.
            var buisnessEntity = (BaseEntity)Model;
            if (Model is ApplicationGroup)
            {
                roleAssociate = new ApplicationGroupRole
                {
                    RoleId = roleId,
                    GroupId = buisnessEntity.Id
                };
            }
            else if (Model is User)
            {
                roleAssociate = new UserRole
                {
                    RoleId = roleId,
                    UserId = buisnessEntity.Id
                };
            }
            else
            {
                throw new ArgumentException("Model has to be either an ApplicationGroup or UserAccount");
            }
            return roleAssociate;
        }

        /// <summary>
        /// Adds the associations for the given roles to the model, skipping roles that are already associated
        /// </summary>
        /// <param name="rolesToAdd"><see cref="Role"/>s to associate with the model</param>
        private void AddRolesToBeAssociatedWithModel(IEnumerable<Role> rolesToAdd)
        {
            foreach (Role role in rolesToAdd)
            {
                // A role counts as present if any association exists for it, on any facility, so
                // picking a role the model already holds adds nothing, even for a facility it
                // lacks.
                var isRoleAlreadyAssociatedToModel = _assignedRoles.FirstOrDefault(awr => awr.RoleId.Equals(role.Id)) != null;

                if (isRoleAlreadyAssociatedToModel == false)
                {
                    IAssociationWithRole associationWithRole = CreateNewQualifierAssignment(role.Id);

                    // In single-facility mode every new association is tied to the home facility,
                    // whatever the model type.
                    if (_controller.IsSingleFacility)
                    {
                        associationWithRole.FacilitiesId = _facilityManagerBC.GetHomeFacility().Id;
                    }
                    // A UserRole has a FacilitiesId, so the new assignment takes the home facility of the user in context; otherwise
                    // adding a role that the user already holds in another facility within the same transaction would fail.
                    else if (associationWithRole is UserRole)
                    {
                        associationWithRole.FacilitiesId = _userHomeFacilityId;
                    }

                    _assignedRoles.Add(associationWithRole);

                    // Guards against a role being listed twice in UniqueRoles when its
                    // associations were removed but the Role object remained.
                    if (_uniqueRoles.Contains(role) == false)
                    {
                        _uniqueRoles.Add(role);
                    }
                }
            }
        }

        /// <summary>
        /// Removes or adds a qualifier association with a <see cref="Role"/>. If adding and the role is not yet assigned against the qualifier, add it to the model. If removing and the assignment exists, remove it.
        /// </summary>
        /// <param name="roles"><see cref="Role"/> to add qualifier assignment to</param>
        /// <param name="qualifierId"><see cref="Guid"/> Qualifier id"/></param>
        /// <param name="isAdd">Add or remove qualifier</param>
        private void AddRemoveQualifier(IEnumerable<Role> roles, Guid qualifierId, bool isAdd)
        {
            if (roles == null || !roles.Any())
            {
                return;
            }

            foreach (Role role in roles)
            {
                Guid roleId = role.Id;

                // Returns IAssociationWithRole if assigned.
                IAssociationWithRole qualifier = RoleService.GetQualifier(_assignedRoles, roleId, qualifierId);

                // Is the role already assigned against the qualifier
                if (qualifier == null && isAdd && RoleService.IsValidQualifier(qualifierId, roleId))
                {
                    IAssociationWithRole newQualifier = CreateNewQualifierAssignment(roleId);
                    newQualifier.FacilitiesId = qualifierId;
                    _assignedRoles.Add(newQualifier);
                }
                // If is removal and the assignment exists
                else if (qualifier != null && isAdd == false)
                {
                    _assignedRoles.Remove(qualifier);
                }
            }
        }

        /// <summary>
        /// This method is intended to be used to update the check status on the selected roles which determines 'Role In All'
        /// which is the CheckBox in the corner.
        /// </summary>
        /// <returns>true or false when all qualifiers share that status, otherwise null</returns>
        private bool? GetIsInAllFacilityStatus()
        {
            // Starts at false, so with no facilities or no selection the corner checkbox shows
            // unchecked rather than indeterminate.
            bool? roleIsInAllQualifiersStatus = false;
            if (FacilitiesIds != null && FacilitiesIds.Any() && AssignedRoles != null && SelectedRoles != null)
            {
                // Seeds from the first facility and compares the rest to it; one differing
                // facility makes the result null (mixed). For example, statuses true, true, false
                // give null, and true, true, true give true.
                roleIsInAllQualifiersStatus = RoleService.GetQualifierCheckBoxStatus(FacilitiesIds[0], SelectedRoles, AssignedRoles);

                for (int i = 1; i < FacilitiesIds.Count; i++)
                {
                    var qualifierStatus = RoleService.GetQualifierCheckBoxStatus(FacilitiesIds[i], SelectedRoles, AssignedRoles);
                    if (roleIsInAllQualifiersStatus != qualifierStatus)
                    {
                        roleIsInAllQualifiersStatus = null;
                        break;
                    }
                }
            }
            return roleIsInAllQualifiersStatus;
        }
    }
}
