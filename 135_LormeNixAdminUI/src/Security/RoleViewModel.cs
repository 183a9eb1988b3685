/*
 * Backs a WPF role-administration screen. It loads cloned roles into a name-sorted collection
 * view, tracks the selected role, and edits that role's permission grants through a flat list of
 * display rows that the view binds to. Permission edits are applied both to a display row and to
 * the matching RolePermissionPrivilege on Entity, matched by permission id plus dynamic entity id.
 * InitializeRoleDetails runs whenever the edited role changes; it rebuilds the rows and recomputes
 * the five tri-state column headers. Delete and discard go through the base view model's template
 * methods, and the entity cache tells saved roles from new ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Prism.Commands;
using LormeNix.Administration.Resources;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.SecurityLogic;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Admin.UI.Shared;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using ResourceManagement = LormeNix.Foundation.ResourceManagement.GlobalResources;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using LormeNix.Admin.UI.Services;
using LormeNix.Common.UI.ViewModel;

namespace LormeNix.Admin.UI.Security
{
  using Infrastructure = LormeNix.Infrastructure.SecurityFramework.Entity;

  /// <summary>
  /// Keeps two role references: CurrentRole is the item from Roles, while Entity is the object
  /// actually edited, which may be a clone of it (see DiscardChanges). The HasChanges override
  /// brings the two back together.
  /// </summary>
  public sealed class RoleViewModel : DeletableBaseViewModel, IAdminLockable, ICleanupable
  {
    #region Private Variables
    private readonly PermissionService _permissionService;

    private Infrastructure.Role _currentRole = null;
    private readonly IAdminController _controller;

    private readonly DelegateCommand _newRoleCommand;
    private readonly DelegateCommand<Infrastructure.Role> _changeSelectedRoleCommand;
    private readonly DelegateCommand _copyRoleCommand;
    private readonly DelegateCommand _addPermissionCommand;
    private readonly DelegateCommand _addAllPermissionsCommand;
    private readonly DelegateCommand<IList> _removePermissionCommand;
    private readonly DelegateCommand<IList> _selectedPermissionChangedCommand;
    private readonly DelegateCommand<object> _toggleAllPermissionsCommand;

    private readonly AdminLockingInfo _lockingInfo;

    /// <summary>
    /// One display row per permission, or per permission and dynamic entity pair, of Entity.
    /// InitializeRoleDetails rebuilds it and the command methods keep it in step with Entity.
    /// </summary>
    private readonly ObservableCollection<PermissionSelectionDisplayModel> _permissionPrivileges = new ObservableCollection<PermissionSelectionDisplayModel>();
    /// <summary>
    /// Rows currently selected in the grid, copied in by SelectedPermissionChanged;
    /// OnTogglePermission writes only to these.
    /// </summary>
    private readonly List<PermissionSelectionDisplayModel> _selectedPermissions = new List<PermissionSelectionDisplayModel>();

    /// <summary>
    /// Last role produced by CopyRole, which also adds it to Roles.
    /// </summary>
    private Infrastructure.Role _copiedRole = null;
    private readonly ListCollectionView _rolesView;
    private readonly EntityCollection<Infrastructure.Role> _roles;
    /// <summary>
    /// Role whose permissions are shown and edited. Only InitializeRoleDetails sets it, and it can
    /// be null.
    /// </summary>
    private Infrastructure.Role _entity;
    private PermissionTypeDescriptionProvider _permissionTypeDescriptionProvider;

    private bool _isRoleNameTextBoxFocused;
    /// <summary>
    /// Header check state per privilege column, computed by GetInAllStatus; null means the column
    /// is mixed.
    /// </summary>
    private bool? _isCreateInAll;
    private bool? _isReadInAll;
    private bool? _isUpdateInAll;
    private bool? _isDeleteInAll;
    private bool? _isExecuteInAll;
    #endregion

    #region Constructor

    public RoleViewModel(IAdminController controller, PermissionService permissionService, SavableViewModelDependencies dependencies) : base(dependencies)
    {
      _controller = controller;
      _permissionService = permissionService;
      _newRoleCommand = new DelegateCommand(CreateNewRole);
      _copyRoleCommand = new DelegateCommand(CopyRole);
      _changeSelectedRoleCommand = new DelegateCommand<Infrastructure.Role>(ChangeSelectedRole);
      _selectedPermissionChangedCommand = new DelegateCommand<IList>(SelectedPermissionChanged);
      _toggleAllPermissionsCommand = new DelegateCommand<object>(ToggleAllPermissions);
      _addPermissionCommand = new DelegateCommand(AddPermissionPrivileges);
      _addAllPermissionsCommand = new DelegateCommand(AddAllPermissionPrivileges);
      _removePermissionCommand = new DelegateCommand<IList>(RemovePermissionPrivileges);
      _roles = new EntityCollection<Infrastructure.Role>();

      // Roles are added as clones rather than as the instances the manager returns.
      foreach (var role in ManagerBCMapper.Instance.GetManagerBC<RoleManagerBC, Infrastructure.Role>().GetAllRolesInSystem())
      {
        _roles.Add((Infrastructure.Role)role.Clone());
      }
      for (int roleIndex = 0; roleIndex < _roles.Count; roleIndex++)
      {
        // Walks backwards so RemoveAt cannot shift an unvisited entry into the current index. Role
        // permissions whose permission has neither a functional area key nor a permission key are
        // dropped. With three entries where only index 1 is blank, indices 2, 1 and 0 are checked
        // and only 1 is removed.
        for (int perPrivIndex = _roles[roleIndex].RolePermissions.Count - 1; perPrivIndex >= 0; perPrivIndex--)
        {
          if (string.IsNullOrWhiteSpace(_roles[roleIndex].RolePermissions[perPrivIndex].PermissionEntity.FunctionalAreaResourceKey) &&
             string.IsNullOrWhiteSpace(_roles[roleIndex].RolePermissions[perPrivIndex].PermissionEntity.PermissionResourceKey))
          {
            _roles[roleIndex].RolePermissions.RemoveAt(perPrivIndex);
          }
        }
      }

      _rolesView = (ListCollectionView)CollectionViewSource.GetDefaultView(_roles);
      _rolesView.MoveCurrentToFirst();
      // Adding the sort reorders the view, so the second MoveCurrentToFirst makes the first role
      // in name order current.
      _rolesView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));      
      _rolesView.MoveCurrentToFirst();
      
      // Details are loaded first so that Entity is set; ChangeSelectedRole then assigns
      // CurrentRole and the mode for the same role.
      InitializeRoleDetails(_rolesView.CurrentItem as Infrastructure.Role);
      ChangeSelectedRole(_rolesView.CurrentItem as Infrastructure.Role);
      // Every role shares one lock, keyed by the security locking id.
      _lockingInfo = new AdminLockingInfo(AdminLockingInfo.SecurityLockingId);
    }

    #endregion

    #region ViewModelBase Overrides
    public AdminLockingInfo LockingInfo
    {
      get
      {
        return _lockingInfo;
      }
    }

    public Infrastructure.Role CurrentRole
    {
      get
      {
        return _currentRole;
      }
      set
      {
        SetObject(ref _currentRole, value, "CurrentRole");
      }
    }

    public override bool HasChanges
    {
      get
      {
        return base.HasChanges;
      }
      set
      {
        // Setting the flag to false makes Entity the current role and puts it into Roles in place
        // of the entry with the same Id, so the list shows the edited object.
        base.HasChanges = value;
        if (!value)
        {
          _currentRole = Entity;
          ProcessChangedRole(_currentRole);
        }
      }
    }

    public bool IsRoleNameTextBoxFocused
    {
      get
      {
        return _isRoleNameTextBoxFocused;
      }
      set
      {
        Set(ref _isRoleNameTextBoxFocused, value, "IsRoleNameTextBoxFocused");
      }
    }

    public Infrastructure.Role Entity
    {
      get
      {
        return _entity;
      }
    }

    public ObservableCollection<PermissionSelectionDisplayModel> PermissionPrivileges
    {
      get
      {
        return _permissionPrivileges;
      }
    }

    public bool? IsCreateInAll
    {
      get
      {
        return _isCreateInAll;
      }
      set
      {
        Set(ref _isCreateInAll, value);
      }
    }

    public bool? IsReadInAll
    {
      get
      {
        return _isReadInAll;
      }
      set
      {
        Set(ref _isReadInAll, value);
      }
    }

    public bool? IsUpdateInAll
    {
      get
      {
        return _isUpdateInAll;
      }
      set
      {
        Set(ref _isUpdateInAll, value);
      }
    }

    public bool? IsDeleteInAll
    {
      get
      {
        return _isDeleteInAll;
      }
      set
      {
        Set(ref _isDeleteInAll, value);
      }
    }

    public bool? IsExecuteInAll
    {
      get
      {
        return _isExecuteInAll;
      }
      set
      {
        Set(ref _isExecuteInAll, value);
      }
    }
    #endregion

    #region Properties
    public ICommand NewRoleCommand
    {
      get { return _newRoleCommand; }
    }

    public ICommand ChangeSelectedRoleCommand
    {
      get { return _changeSelectedRoleCommand; }
    }

    public ICommand CopyRoleCommand
    {
      get { return _copyRoleCommand; }
    }

    public ICommand AddPermissionCommand
    {
      get { return _addPermissionCommand; }
    }

    public ICommand AddAllPermissionsCommand
    {
      get { return _addAllPermissionsCommand; }
    }

    public ICommand SelectedPermissionChangedCommand
    {
      get { return _selectedPermissionChangedCommand; }
    }

    public ICommand RemovePermissionCommand
    {
      get { return _removePermissionCommand; }
    }

    public ICommand ToggleAllPermissionsCommand
    {
      get { return _toggleAllPermissionsCommand; }
    }

    public Action<Dictionary<DependencyProperty, object>> TogglePermissionAction
    {
      // Each read creates a new delegate. OnTogglePermission reads
      // CheckBoxFlagsBehaviour.ValueProperty from the dictionary it receives.
      get { return new Action<Dictionary<DependencyProperty, object>>(OnTogglePermission); }
    }

    public ListCollectionView RolesView
    {
      get { return _rolesView; }
    }
    public EntityCollection<Infrastructure.Role> Roles
    {
      get { return _roles; }
    }
    #endregion

    #region Method Overrides

    public void Cleanup()
    {
      // Unregisters the provider that InitializeRoleDetails registered for PermissionEntity.
      // TypeDescriptor providers apply to the type globally, not just to this view model.
      TypeDescriptor.RemoveProvider(_permissionTypeDescriptionProvider, typeof(PermissionEntity));
    }

    public void Refresh()
    {
      // The controller refreshes every role in the source collection; the permission rows are then
      // rebuilt for the view's current role.
      _controller.RefreshModels(_rolesView.SourceCollection.Cast<BaseEntity>());
      InitializeRoleDetails(_rolesView.CurrentItem as Infrastructure.Role);
    }

    public override void DiscardChanges()
    {
      if (_currentRole == null)
      {
        return;
      }

      // A role found in the cache was saved before. Its cached state is deep-copied back over the
      // list item, and a clone is loaded as Entity, so later edits go to a separate object until
      // HasChanges is cleared.
      EntityCache<Infrastructure.Role> roleCache = EntityCacheFactory.Instance.GetCache<Infrastructure.Role>();
      Infrastructure.Role cachedRole = roleCache.GetValue(_currentRole.Id);
      if (cachedRole != null)
      {
        ManagerBCHelper.DeepCopy(cachedRole, _currentRole, roleCache);
        InitializeRoleDetails(_currentRole.Clone() as Infrastructure.Role);
      }
      else
      {
        // A role missing from the cache was never saved, so it is removed and the item before it
        // is selected. Removing index 3 selects Roles[2]; removing index 0 selects nothing.
        int index = _roles.IndexOf(_currentRole);

        _roles.Remove(_currentRole);

        if (index > 0)
        {
          CurrentRole = _roles[index - 1];
        }
        else
        {
          CurrentRole = null;
        }

        // With a null role this sets Entity to null and leaves the permission rows and headers as
        // they were.
        InitializeRoleDetails(_currentRole);
      }
    }

    private void ProcessChangedRole(Infrastructure.Role role)
    {
      if (role == null)
      {
        return;
      }

      // Only the first role with a matching Id is replaced; a role with no match leaves Roles
      // unchanged.
      for (int i = 0; i < _roles.Count; i++)
      {
        if (_roles[i].Id == role.Id)
        {
          _roles[i] = role;
          break;
        }
      }
    }

    private Infrastructure.Role AddRole()
    {
      // Moving the view's current item to the new role keeps the grid selection on it.
      var newRole = new Infrastructure.Role();
      Roles.Add(newRole);
      RolesView.MoveCurrentTo(newRole);
      return newRole;
    }


    #endregion

    #region ViewModelBase Template Methods

    protected override object GetModel()
    {
      return _currentRole;
    }

    protected override ResultInfo DoDelete()
    {
      // Deletion is refused while any user has this role assigned. The inner break ends the scan
      // of one user's roles, and the outer break stops at the first such user.
      IEnumerable<User> allUsers = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>().GetAllUsersInSystem();
      bool roleIsInUse = false;

      foreach (User user in allUsers)
      {
        foreach (UserRole userRole in user.AssignedRoles)
        {
          if (userRole.RoleId.Equals(_currentRole.Id))
          {
            roleIsInUse = true;
            break;
          }
        }

        if (roleIsInUse)
        {
          break;
        }
      }

      if (roleIsInUse)
      {
        // Returning the broken rule skips base.DoDelete, so nothing is deleted.
        return new ResultInfo(new List<BrokenRule>() { new BrokenRule(Resource.Role_Currently_InUse) });
      }

      return base.DoDelete();
    }

    protected override void PostDelete(ResultInfo resultInfo)
    {
      if (!resultInfo.HasError)
      {
        // The role leaves the local list only once the cache no longer holds it; an error-free
        // result that left it cached keeps it listed.
        if (EntityCacheFactory.Instance.GetCache<Infrastructure.Role>().GetValue(_currentRole.Id) == null)
        {
          _roles.Remove(_currentRole);
        }
      }
      base.PostDelete(resultInfo);
    }

    #endregion

    #region Command Methods
    private void CreateNewRole()
    {
      // With unsaved edits and at least one role listed, a true result from CancelChanges stops
      // the new role from being created.
      if (HasChanges && _rolesView.Count > 0 && this.CancelChanges())
      {
        return;
      }

      // The field is written directly, not through the CurrentRole setter.
      _currentRole = AddRole();
    }

    private void CopyRole()
    {
      if (_currentRole == null)
      {
        return;
      }

      // A true result from CancelChanges keeps the current role and skips the copy.
      if (this.CancelChanges())
      {
        return;
      }

      _copiedRole = RoleManagerBC.Copy(_currentRole);
      // The copy is loaded as Entity before it joins Roles and becomes the view's current item.
      InitializeRoleDetails(_copiedRole);
      _roles.Add(_copiedRole);
      _rolesView.MoveCurrentTo(_copiedRole);
    }

    private void ChangeSelectedRole(Infrastructure.Role newSelectedRole)
    {
      // When CancelChanges keeps the current role, the view is moved back so the grid selection
      // matches the role still being edited.
      if (newSelectedRole != _currentRole && this.CancelChanges())
      {
        _rolesView.MoveCurrentTo(_currentRole);
        return;
      }

      CurrentRole = newSelectedRole;
      _rolesView.MoveCurrentTo(_currentRole);

      // The mode follows from the role. No role gives View. A role absent from the cache is new
      // and unsaved, so it gets AddNew with the name box focused. A cached role gives Edit.
      if (_currentRole == null)
      {
        Mode = Mode.View;
        // Setting HasChanges to false runs the override above, which resets _currentRole from
        // Entity before InitializeRoleDetails runs below.
        HasChanges = false;
      }
      else if (EntityCacheFactory.Instance.GetCache<Infrastructure.Role>().GetValue(_currentRole.Id) == null)
      {
        Mode = Mode.AddNew;
        HasChanges = true;
        IsRoleNameTextBoxFocused = true;
      }
      else
      {
        Mode = Mode.Edit;
      }
      InitializeRoleDetails(_currentRole);
    }

    private void InitializeRoleDetails(Infrastructure.Role role)
    {
      // A type description provider for PermissionEntity is registered on the first call and kept in
      // the field that Cleanup removes.
      if (_permissionTypeDescriptionProvider == null)
      {
        _permissionTypeDescriptionProvider = new PermissionTypeDescriptionProvider();
        TypeDescriptor.AddProvider(_permissionTypeDescriptionProvider, typeof(PermissionEntity));
      }
      _entity = role;
      if (_entity != null)
      {
        _permissionPrivileges.Clear();
        foreach (RolePermissionPrivilege rp in Entity.RolePermissions)
        {
          // A role permission bound to a dynamic entity is shown with that entity's name, group
          // and description. These come from the manager registered for the permission's entity
          // type, which must implement ISecureEntitiesModelProvider.
          if (rp.DynamicEntityId != null && rp.DynamicEntityId != Guid.Empty)
          {
            List<Guid> listOfdynamicEntityIds = new List<Guid>();
            listOfdynamicEntityIds.Add(rp.DynamicEntityId.Value);
            PermissionEntity permissionEntity = rp.PermissionEntity;
            var securityModel = ManagerBCMapper.Instance.GetManagerBC(permissionEntity.EntityTypeName) as ISecureEntitiesModelProvider;
            // Only the one dynamic entity id is requested; each entry returned for it becomes one
            // row.
            IDictionary<Guid, SecureEntityInfo> securityModelDictionary = securityModel.GetModelForSecureEntitiesDisplay(listOfdynamicEntityIds).SecureEntities;
            foreach (KeyValuePair<Guid, SecureEntityInfo> keyValuePair in securityModelDictionary)
            {
              PermissionSelectionDisplayModel permissionSelectionDisplayModel = new PermissionSelectionDisplayModel(permissionEntity.Id, keyValuePair.Value.Name, keyValuePair.Value.GroupName, 
                  keyValuePair.Value.Description, permissionEntity.FunctionalAreaResourceKey, keyValuePair.Key, rp.Privilege);
              // Contains relies on PermissionSelectionDisplayModel equality to keep duplicate rows
              // out.
              if (!_permissionPrivileges.Contains(permissionSelectionDisplayModel))
              {
                _permissionPrivileges.Add(permissionSelectionDisplayModel);
              }
            }
          }
          else
          {
            // Skip project group permissions / features if we're not using project groups
            PermissionEntity permissionEntity = rp.PermissionEntity;
            if (_controller != null && !_controller.UseProjectGroups && PermissionService.IsProjectGroupPermission(permissionEntity.Id))
            {
              continue;
            }

            // The label is the localized text for the permission key, or the key itself when no
            // localized string is found.
            string permissionKey = ResourceManagement.GetString(permissionEntity.PermissionResourceKey, System.Globalization.CultureInfo.CurrentCulture)
              ?? permissionEntity.PermissionResourceKey;
            PermissionSelectionDisplayModel permissionSelectionDisplayModel = new PermissionSelectionDisplayModel(permissionEntity.Id, permissionKey, permissionEntity.EntityTypeName, 
              permissionEntity.Description, permissionEntity.FunctionalAreaResourceKey, null, rp.Privilege);
            if (!_permissionPrivileges.Contains(permissionSelectionDisplayModel))
            {
              _permissionPrivileges.Add(permissionSelectionDisplayModel);
            }
          }
        }

        // Raised explicitly because neither the collection instance nor Entity is assigned through
        // a notifying setter.
        OnPropertyChanged(() => PermissionPrivileges);
        OnPropertyChanged(() => Entity);
        UpdateInAllStatusIndicators();
      }
    }

    private void AddPermissionPrivileges()
    {
      // The dialog's selection is passed on as is; a null result adds nothing.
      var selectedItems = _permissionService.ShowPermissionSelectionListDialog();
      AddPermissionsToPriviledgesList(selectedItems);
    }

    private void AddAllPermissionPrivileges()
    {
      // Offers every permission, filtered by whether project groups are in use; permissions
      // already on the role are skipped below.
      var selectedItems = _permissionService.GetAllPermissionsAsDisplayModels(_controller.UseProjectGroups);
      AddPermissionsToPriviledgesList(selectedItems);
    }

    private void AddPermissionsToPriviledgesList(IEnumerable<PermissionSelectionDisplayModel> selectedItems)
    {
      if (selectedItems != null)
      {
        PermissionManagerBC permissionManager = ManagerBCMapper.Instance.GetManagerBC<PermissionManagerBC, PermissionEntity>();
        foreach (PermissionSelectionDisplayModel model in selectedItems)
        {
          // A permission is added only if Entity has no role permission with the same permission
          // id and dynamic entity id, so repeating Add All adds nothing new.
          if (Entity.RolePermissions.FirstOrDefault(rpp => rpp.PermissionEntityId == model.PermissionEntityId && rpp.DynamicEntityId == model.DynamicEntityId) == null)
          {
            RolePermissionPrivilege rolePermissionPrivilege = null;
            PermissionEntity pe = permissionManager.Get(model.PermissionEntityId);
            // Permissions tied to an entity type get a fresh id and carry the row's dynamic entity
            // id; the rest use the role-and-permission constructor.
            if (!string.IsNullOrWhiteSpace(pe.EntityTypeName))
            {
              rolePermissionPrivilege = new RolePermissionPrivilege(Guid.NewGuid(), pe.ValidPrivileges, model.PermissionEntityId, Entity.Id, System.Data.SqlTypes.SqlBinary.Null, model.DynamicEntityId)
              {
                PermissionEntity = pe
              };
            }
            else
            {
              rolePermissionPrivilege = new RolePermissionPrivilege(Entity, pe);
            }
            // New grants start with every privilege the permission allows.
            rolePermissionPrivilege.Privilege = pe.ValidPrivileges;
            Entity.RolePermissions.Add(rolePermissionPrivilege);
            _permissionPrivileges.Add(model);
            // HasChanges is set only when at least one permission was actually added.
            HasChanges = true;
          }
        }
        UpdateInAllStatusIndicators();
      }
    }


    private void RemovePermissionPrivileges(IList paramList)
    {
      if (paramList == null)
      {
        return;
      }

      IList<PermissionSelectionDisplayModel> selectedItems = paramList.Cast<PermissionSelectionDisplayModel>().ToList();

      if (selectedItems == null || selectedItems.Count <= 0)
      {
        return;
      }

      // Nothing is removed unless the user confirms the warning with OK.
      if (MessageBoxEx.ShowWarningMessage(LormeNix.Infrastructure.Resources.Resource.Role_Permission_Remove) != MessageBoxEx.ResultValue.OK)
      {
        return;
      }

      // Removing the system permission from a role that users hold needs an extra check. The
      // removal goes ahead if one of the role's users has maintenance mode permission; users are
      // checked one by one and the loop stops at the first match.
      if (Entity.UserRoles.Any())
      {
        if (selectedItems.Any(spp => spp.PermissionEntityId == InfrastructureSecurityRegistrar.SystemPermissionId))
        {
          bool permissionCanOnlyBeRemovedByUsersWithSystemPermission = false;
          UserManagerBC userManagerBC = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>();
          foreach (UserRole userRole in Entity.UserRoles)
          {
            User user = userManagerBC.Get(userRole.UserId);
            permissionCanOnlyBeRemovedByUsersWithSystemPermission = _permissionService.DoesUserPermissionHaveMaintenanceModePermission(user);
            if (permissionCanOnlyBeRemovedByUsersWithSystemPermission)
            {
              break;
            }
          }

          if (!permissionCanOnlyBeRemovedByUsersWithSystemPermission)
          {
            IEnumerable<Guid> allUserIds = Entity.UserRoles.Select(ur => ur.UserId);
            List<User> permissionUsers = null;
            // Otherwise the removal goes ahead only if DoesOtherUserHaveMaintenanceModePermission
            // reports users for the role's user ids, and those users are then displayed. If it
            // reports none, a warning is shown and nothing is removed.
            if (_permissionService.DoesOtherUserHaveMaintenanceModePermission(allUserIds, out permissionUsers))
            {
              _permissionService.DisplayUsersHaveMaintenanceModePermission(permissionUsers);
            }
            else
            {
              MessageBoxEx.ShowWarningMessage(Resource.Permission_MaintenanceMode_CanNotRemove, string.Empty, MessageBoxEx.MessageBoxExButton.OK);
              return;
            }
          }
        }
      }

      // Each selected row is removed from both Entity.RolePermissions and the display list; a row
      // with no matching role permission stays.
      foreach (var model in selectedItems)
      {
        var rolePermission = Entity.RolePermissions.FirstOrDefault(rp => rp.PermissionEntityId == model.PermissionEntityId && rp.DynamicEntityId == model.DynamicEntityId);
        if (rolePermission != null)
        {
          Entity.RolePermissions.Remove(rolePermission);
          _permissionPrivileges.Remove(model);
        }
      }

      UpdateInAllStatusIndicators();
      // HasChanges is set even when no row matched.
      HasChanges = true;
    }

    private void SelectedPermissionChanged(IList selectedPermissions)
    {
      // The list is replaced rather than appended to, so it mirrors the latest grid selection; a
      // null or empty selection clears it.
      _selectedPermissions.Clear();
      if (selectedPermissions != null && selectedPermissions.Count > 0)
      {
        _selectedPermissions.AddRange(selectedPermissions.Cast<PermissionSelectionDisplayModel>());
      }
    }

    private void ToggleAllPermissions(object parameter)
    {
      // The parameter is the Privilege flag of the column whose header was toggled.
      if (parameter == null || PermissionPrivileges.Count == 0)
      {
        return;
      }

      // Any other privilege value keeps toggle false, which clears that flag from every row.
      bool? toggle = false;
      Privilege privilege = (Privilege)parameter;

      switch (privilege)
      {
        case Privilege.Create: toggle = IsCreateInAll; break;
        case Privilege.Read: toggle = IsReadInAll; break;
        case Privilege.Update: toggle = IsUpdateInAll; break;
        case Privilege.Delete: toggle = IsDeleteInAll; break;
        case Privilege.Execute: toggle = IsExecuteInAll; break;
      }

      // A null header state changes nothing. When the state is true, a row gains the flag only if
      // its permission allows it. For example, a row with Read | Update whose valid privileges are
      // Read | Create becomes Read | Update | Create when Create is toggled, and stays the same
      // when Delete is toggled. When the state is false, the flag is cleared from every row.
      if (toggle.HasValue)
      {
        PermissionManagerBC pmbc = ManagerBCMapper.Instance.GetManagerBC<PermissionManagerBC, PermissionEntity>();
        foreach (PermissionSelectionDisplayModel permissionModel in PermissionPrivileges)
        {
          Privilege validPrivileges = pmbc.Get(permissionModel.PermissionEntityId).ValidPrivileges;
          permissionModel.Privilege = toggle.Value ? permissionModel.Privilege | (privilege & validPrivileges) : permissionModel.Privilege & ~privilege;

          // Update our entity collection, since there isn't any binding between that and the PermissionSelectionDisplayModel
          RolePermissionPrivilege rp = Entity.RolePermissions.First(r => r.PermissionEntityId == permissionModel.PermissionEntityId && r.DynamicEntityId == permissionModel.DynamicEntityId);
          rp.Privilege = permissionModel.Privilege;
        }
        HasChanges = true;
      }
    }

    private void OnTogglePermission(Dictionary<DependencyProperty, object> parameters)
    {
      // Stops when there are no rows, or when there is neither a selected row nor a ValueProperty
      // entry.
      if (_permissionPrivileges == null || _permissionPrivileges.Count == 0 || (_selectedPermissions.Count == 0 && !parameters.ContainsKey(CheckBoxFlagsBehaviour.ValueProperty)))
      {
        return;
      }

      Privilege privilege = (Privilege)parameters[CheckBoxFlagsBehaviour.ValueProperty];
      foreach (PermissionSelectionDisplayModel model in _selectedPermissions)
      {
        // The whole flag value from the check box behaviour replaces each selected row's privilege
        // and is copied onto the matching role permission.
        model.Privilege = privilege;
        RolePermissionPrivilege rp = Entity.RolePermissions.FirstOrDefault(r => r.PermissionEntityId == model.PermissionEntityId && r.DynamicEntityId == model.DynamicEntityId);
        rp.Privilege = model.Privilege;
      }

      UpdateInAllStatusIndicators();
    }

    private void UpdateInAllStatusIndicators()
    {
      // With no rows, every header state is false.
      if (_permissionPrivileges.Count == 0)
      {
        IsCreateInAll = IsReadInAll = IsUpdateInAll = IsDeleteInAll = IsExecuteInAll = false;
        return;
      }
      
      PermissionManagerBC pmbc = ManagerBCMapper.Instance.GetManagerBC<PermissionManagerBC, PermissionEntity>();
      // Each row is paired with its permission's valid privileges, looked up by id, so the headers
      // count only rows that can hold a privilege.
      var allPermissions = _permissionPrivileges.Select(m => new PermissionModel { ProposedPrivilege = m.Privilege, CurrentPrivilege = pmbc.Get(m.PermissionEntityId).ValidPrivileges }).ToList();

      IsCreateInAll = GetInAllStatus(allPermissions, Privilege.Create);
      IsReadInAll = GetInAllStatus(allPermissions, Privilege.Read);
      IsUpdateInAll = GetInAllStatus(allPermissions, Privilege.Update);
      IsDeleteInAll = GetInAllStatus(allPermissions, Privilege.Delete);
      IsExecuteInAll = GetInAllStatus(allPermissions, Privilege.Execute);
    }

    private bool? GetInAllStatus(IEnumerable<PermissionModel> permissions, Privilege checkPrivilege)
    {
      // total counts rows that both allow and hold the privilege; ticked counts rows that allow
      // it. Take three rows that allow Create. If two hold it, 2 against 3 gives null; if none do,
      // 0 against 3 gives false; if all do, the result is true. When no row allows the privilege,
      // 0 equals 0 and the result is true.
      int total = permissions.Count(pp => pp.ProposedPrivilege.HasFlag(checkPrivilege) && pp.CurrentPrivilege.HasFlag(checkPrivilege));
      int ticked = permissions.Count(pp => pp.CurrentPrivilege.HasFlag(checkPrivilege));
      bool allTicked = total == ticked;
      return total == 0 || allTicked ? allTicked : (bool?)null;
    }

    #endregion

    /// <summary>
    /// Pairs a row's chosen privileges (ProposedPrivilege) with its permission's valid privileges
    /// (CurrentPrivilege) for GetInAllStatus.
    /// </summary>
    private sealed class PermissionModel
    {
      public Privilege ProposedPrivilege { get; set; }

      public Privilege CurrentPrivilege { get; set; }
    }
  }
}
