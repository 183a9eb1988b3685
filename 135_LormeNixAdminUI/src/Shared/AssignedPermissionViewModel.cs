/*
 * Shows and edits the permission privileges assigned to a user or a role/group. ResetModel copies
 * the model's privileges into a working list and drops project-group permissions unless they are
 * enabled. It then builds one display row per static permission, or one row per secure entity of a
 * consumer-registered dynamic permission. Selecting rows builds per-facility qualifier templates
 * seeded from the working list; the toggle handlers then write privilege flags back into that
 * list, and the "in all" and header indicators are recomputed from the qualifiers. Adding and
 * removing rows change the row list and the working list together, and SaveChangesToModel replaces
 * the model's privileges with the working list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessLogic;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.Resources;
using LormeNix.Admin.UI.Services;
using LormeNix.Common.UI.Events;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.AuditTracking.BusinessEntities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.LogonComponent.BusinessLogic;
using LormeNix.Infrastructure.Resources.Security;
using LormeNix.Infrastructure.SecurityFramework.BC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.SecurityLogic;

using Prism.Commands;
using Prism.Events;

namespace LormeNix.Admin.UI.Shared
{
	/// <summary>
	/// Keeps two parallel collections in step: _assignedPermissionPrivileges holds the privilege
	/// objects (possibly several per permission, one per facility or dynamic entity), and
	/// _assignedUniquePermissions holds the rows the view shows.
	/// </summary>
	public class AssignedPermissionViewModel : ValidatableViewModel
	{
		/// <summary>
		/// The event aggregator.
		/// </summary>
		private readonly IEventAggregator _eventAggregator;

		/// <summary>
		/// Supplies ShellId for change notifications and the UseProjectGroups and IsSingleFacility
		/// switches; ResetModel treats a null controller as "include every permission".
		/// </summary>
		private readonly IAdminController _controller;

		/// <summary>
		/// The permission service that has methods to display dialog to select permissions dependencies for users or roles/groups.
		/// </summary>
		private readonly PermissionService _permissionService;

		#region Commands
		private readonly DelegateCommand _addPermissionsCommand;
		private readonly DelegateCommand _addAllPermissionsCommand;
		private readonly DelegateCommand<IList> _removePermissionsCommand;
		private readonly DelegateCommand<object> _selectedPermissionChangedCommand;
		private readonly DelegateCommand<IList> _selectedQualiferChangedCommand;
		private readonly DelegateCommand<object> _togglePrivilegeOnAllFacilitiesCommand;
		#endregion // Commands

		#region Fields
		/// <summary>
		/// Holds an ApplicationGroup, a User or null after ResetModel; the creation helpers pick
		/// the privilege subtype from its runtime type.
		/// </summary>
		private object _model;

		/// <summary>
		/// Gets the home facility id to which the user is mapped. This property must only be used when loading
		/// users. When loading roles, this property <b>MUST</b> be set to and remain null.
		/// <b>Note:</b> This is not the current facility set by the <see cref="FacilityDropdownViewModel"/>.
		/// </summary>
		private Guid? _userHomeFacilityId;

		/// <summary>
		/// Bound selection; UpdateHeaderEnabledIndicators disables every header while this is null.
		/// </summary>
		private PermissionSelectionDisplayModel _selectedPermissionDisplay;
		/// <summary>
		/// Rows currently selected in the view, refilled by OnSelectedPermissionChanged; it stays
		/// empty when the selection mixes facility and non-facility permissions.
		/// </summary>
		private readonly List<PermissionSelectionDisplayModel> _selectedAssignedUniquePermissions = new List<PermissionSelectionDisplayModel>();
		/// <summary>
		/// Qualifier rows last reported as selected; OnTogglePrivilege writes its flags into these.
		/// </summary>
		private readonly List<PermissionPrivilege> _selectedPermissionQualifiers = new List<PermissionPrivilege>();

		/// <summary>
		/// Tri-state column headers: true when every qualifier has the flag, false when none has
		/// it, null when only some have it (see GetInAlllStatus).
		/// </summary>
		private bool? _isCreateInAll;
		private bool? _isReadInAll;
		private bool? _isUpdateInAll;
		private bool? _isDeleteInAll;
		private bool? _isExecuteInAll;

		/// <summary>
		/// Whether each column header can be used, derived from the union of ValidPrivileges of the
		/// selected rows' permission entities.
		/// </summary>
		private bool _isCreateHeaderEnabled;
		private bool _isReadHeaderEnabled;
		private bool _isUpdateHeaderEnabled;
		private bool _isDeleteHeaderEnabled;
		private bool _isExecuteHeaderEnabled;

		/// <summary>
		/// Working copy of the model's privileges; every edit happens here, and SaveChangesToModel
		/// writes it back.
		/// </summary>
		private readonly ObservableCollection<PermissionPrivilege> _assignedPermissionPrivileges = new ObservableCollection<PermissionPrivilege>();
		private readonly ObservableCollection<PermissionSelectionDisplayModel> _assignedUniquePermissions = new ObservableCollection<PermissionSelectionDisplayModel>();

		// for both permission qualifiers & selected permission privileges
		private readonly ObservableCollection<PermissionPrivilege> _permissionQualifiers = new ObservableCollection<PermissionPrivilege>();
		/// <summary>
		/// Subset of the working list whose permission id and dynamic entity id match a selected
		/// row.
		/// </summary>
		private readonly ObservableCollection<PermissionPrivilege> _selectedPermissionPrivileges = new ObservableCollection<PermissionPrivilege>();
		#endregion // Fields

		#region Constructors
		/// <summary>
		/// Commands are built without a can-execute predicate, so Prism reports each of them as
		/// always executable.
		/// </summary>
		public AssignedPermissionViewModel(IEventAggregator eventAggregator, PermissionService permissionService, IAdminController controller)
		{
			_controller = controller;

			_eventAggregator = eventAggregator;
			_permissionService = permissionService;
			_addPermissionsCommand = new DelegateCommand(OnAddPermissions);
			_addAllPermissionsCommand = new DelegateCommand(OnAddAllPermissions);
			_removePermissionsCommand = new DelegateCommand<IList>(OnRemovePermission);
			_selectedPermissionChangedCommand = new DelegateCommand<object>(OnSelectedPermissionChanged);
			_selectedQualiferChangedCommand = new DelegateCommand<IList>(OnSelectedQualifierChanged);
			_togglePrivilegeOnAllFacilitiesCommand = new DelegateCommand<object>(OnTogglePrivilegeOnAllFacilities);
		}
		#endregion // Constructor

		#region Events
		/// <summary>
		/// Raised after ResetModel rebuilds the rows and after
		/// AddPermissionsToAssignedPermissionsList adds at least one row; removal does not raise
		/// it.
		/// </summary>
		public event EventHandler AssignedPermissionsChanged;
		#endregion // Events

		#region Properties
		public IAdminController Controller => _controller;

		/// <summary>
		/// Gets the role/group or user model.
		/// </summary>
		/// <remarks>
		/// This is the underlying user or role model that was passed to the AssignPermissions
		/// methods to set the assigned permissions on. If the View has modified the Permission Collection
		/// you need to call the SaveChanges method to ensure the permissions are copied back to the model.
		/// </remarks>
		public object Model
		{
			get => _model;

			private set => _model = value;
		}

		public ObservableCollection<PermissionSelectionDisplayModel> AssignedUniquePermissions => _assignedUniquePermissions;

		public ObservableCollection<PermissionPrivilege> PermissionQualifiers => _permissionQualifiers;

		public ObservableCollection<PermissionPrivilege> SelectedPermissionPrivileges => _selectedPermissionPrivileges;

		public PermissionSelectionDisplayModel SelectedPermissionDisplay
		{
			get => _selectedPermissionDisplay;
			set => Set<PermissionSelectionDisplayModel>(ref _selectedPermissionDisplay, value);
		}

		public bool? IsCreateInAll
		{
			get => _isCreateInAll;
			set => Set<bool>(ref _isCreateInAll, value);
		}

		public bool? IsReadInAll
		{
			get => _isReadInAll;
			set => Set<bool>(ref _isReadInAll, value);
		}

		public bool? IsUpdateInAll
		{
			get => _isUpdateInAll;
			set => Set<bool>(ref _isUpdateInAll, value);
		}

		public bool? IsDeleteInAll
		{
			get => _isDeleteInAll;
			set => Set<bool>(ref _isDeleteInAll, value);
		}

		public bool? IsExecuteInAll
		{
			get => _isExecuteInAll;
			set => Set<bool>(ref _isExecuteInAll, value);
		}

		public bool IsCreateHeaderEnabled
		{
			get => _isCreateHeaderEnabled;
			private set => Set<bool>(ref _isCreateHeaderEnabled, value);
		}

		public bool IsReaderHeaderEnabled
		{
			get => _isReadHeaderEnabled;
			private set => Set<bool>(ref _isReadHeaderEnabled, value);
		}

		public bool IsUpdateHeaderEnabled
		{
			get => _isUpdateHeaderEnabled;
			private set => Set<bool>(ref _isUpdateHeaderEnabled, value);
		}

		public bool IsDeleteHeaderEnabled
		{
			get => _isDeleteHeaderEnabled;
			private set => Set<bool>(ref _isDeleteHeaderEnabled, value);
		}

		public bool IsExecuteHeaderEnabled
		{
			get => _isExecuteHeaderEnabled;
			private set => Set<bool>(ref _isExecuteHeaderEnabled, value);
		}

		/// <summary>
		/// Exposed as a delegate so a checkbox behaviour can call back; the dictionary carries the
		/// new Privilege value under CheckBoxFlagsBehaviour.ValueProperty.
		/// </summary>
		public Action<Dictionary<DependencyProperty, object>> TogglePrivilegeAction => OnTogglePrivilege;

		/// <summary>
		/// Tells a checkbox whether to show its indeterminate state; see OnCheckingThirdStatus for
		/// the three-item parameter it expects.
		/// </summary>
		public Func<object, bool> IsThirdStatus => OnCheckingThirdStatus;
		#endregion // Properties

		#region Overrides
		/// <summary>
		/// Reading always returns false. Setting true only publishes a DataChangedEvent tagged with
		/// the controller's ShellId; setting false does nothing.
		/// </summary>
		public override bool HasChanges
		{
			get => false;
			set
			{
				if (value)
				{
					_eventAggregator.GetEvent<DataChangedEvent>().
						Publish(new DataChangedEventArgs(this, null, _controller.ShellId));
				}
			}
		}
		#endregion // Overrides

		#region Commands
		public ICommand AddPermissionsCommand => _addPermissionsCommand;

		public ICommand AddAllPermissionsCommand => _addAllPermissionsCommand;

		public ICommand RemovePermissionCommand => _removePermissionsCommand;

		public ICommand SelectedPermissionChangedCommand => _selectedPermissionChangedCommand;

		public ICommand SelectedQualifierChangedCommand => _selectedQualiferChangedCommand;

		public ICommand TogglePrivilegeOnAllFacilitiesCommand => _togglePrivilegeOnAllFacilitiesCommand;
		#endregion // Commands

		#region Public Methods
		/// <summary>
		/// Initializes the view model with the data to display.
		/// </summary>
		/// <param name="model">The model to get the Permissions collection from to display and modify. The model must support the IPermissionPrivilegeContainer interface.</param>
		/// <param name="userHomeFacilityId">The facility id of the user's home facility or null. SHOULD ALWAYS be null for roles/groups.</param>
		/// <exception cref="ArgumentException">When the model does not support the IPermissionPrivilegeContainer interface.</exception>
		public void ResetModel(object model, Guid? userHomeFacilityId = null)
		{
			HasChanges = false;

			Model = model;

			_userHomeFacilityId = userHomeFacilityId;

			// A null model clears only the rows; the working list and the qualifier collections
			// keep their previous contents.
			if (model == null)
			{
				_assignedUniquePermissions.Clear();
				AssignedPermissionsChanged.RaiseEvent(this, new EventArgs());
				return;
			}
			// Test model's type to make sure it supports the PermissionPrivilegeContainer interface and set our privilege container property to it.
			IPermissionPrivilegeContainer permissionContainer;
			// Only ApplicationGroup (checked first) and User are accepted. Model and the home
			// facility id are already replaced when the exception is thrown, so they stay set to
			// the rejected input.
			var group = model as LormeNix.Infrastructure.SecurityFramework.Entity.ApplicationGroup;
			if (group != null)
			{
				permissionContainer = group;
			}
			else
			{
				var user = model as LormeNix.Infrastructure.SecurityFramework.Entity.User;
				if (user != null)
				{
					permissionContainer = user;
				}
				else
				{
					throw new ArgumentException("Model has to be either an ApplicationGroup or User");
				}
			}

			// Create a merged list of the Application Permissions in our group/user model and the Product Permissions
			// so what is displayed is all of the merged permissions (and in the editable view model these are then saved
			// back into the appropriate collections to save out using the Controller).
			_assignedUniquePermissions.Clear();
			// Both are cleared so the rows and the working list are rebuilt from the same source.
			_assignedPermissionPrivileges.Clear();

			foreach (var pp in permissionContainer.PermissionPrivileges)
			{
				// Only add ProjectGroup related permissions when UseProjectGroups is true. For the default behavior,
				// where UseProjectGroups is false, the ProjectGroup related permissions are always NOT added to
				// the new ViewModels of both roles and users.
				if (_controller == null || _controller.UseProjectGroups || !PermissionService.IsProjectGroupPermission(pp.PermissionEntity.Id))
				{
					// A null controller lets every permission through the filter.
					_assignedPermissionPrivileges.Add(pp);
				}
			}

			// One entry per distinct PermissionEntity among the kept privileges; for example,
			// three facility privileges of one permission yield a single entity here.
			var sourceEntities = new EntityCollection<PermissionEntity>(_assignedPermissionPrivileges.GroupBy(item => item.PermissionEntity)
				.Select(grouping => grouping.Key));
			foreach (var permission in sourceEntities)
			{
				if (permission != null)
				{
					// A consumer-registered permission with an EntityTypeName is dynamic and is
					// shown as one row per secure entity instead of one row for the permission.
					var consumerPermission = SecurityAPI.Instance.GetConsumerRegisteredPermission(permission.Id);
					if (string.IsNullOrEmpty(consumerPermission?.EntityTypeName))
					{
						// A static permission gets one row with a null dynamic entity id and a
						// localized name that falls back to the raw resource key.
						var permissionModel = new PermissionSelectionDisplayModel(
							permission.Id,
							ResourceKeyToResourceStringConverter(permission.PermissionResourceKey),
							permission.EntityTypeName,
							permission.Description,
							permission.FunctionalAreaResourceKey,
							null,
							permission.ValidPrivileges);

						// Contains uses the display model's equality, so an equal row is not added
						// twice.
						if (!_assignedUniquePermissions.Contains(permissionModel))
						{
							_assignedUniquePermissions.Add(permissionModel);
						}
					}
					else
					{
						// Collects every working privilege of this dynamic permission, across all
						// entities and facilities, to find out which entity ids are assigned.
						var assignedAssociatedPermissions = _assignedPermissionPrivileges
							.Where(privilege =>
								privilege.PermissionEntityId == consumerPermission.PermissionID).ToList();

						var entityIds = new List<Guid>();
						foreach (var associatedPermission in assignedAssociatedPermissions)
						{
							// Null and empty ids are skipped and duplicates are kept; for example,
							// ids A, A and null give [A, A].
							if (associatedPermission.DynamicEntityId != null && associatedPermission.DynamicEntityId != Guid.Empty)
							{
								entityIds.Add((Guid)associatedPermission.DynamicEntityId);
							}
						}

						// The manager BC registered for the permission's entity type turns the ids
						// into display data; each SecureEntities key becomes the row's
						// DynamicEntityId.
						var models = GetManagerBCUsingType(consumerPermission).GetModelForSecureEntitiesDisplay(entityIds);
						foreach (var model2 in models.SecureEntities)
						{
							var permissionModel = new PermissionSelectionDisplayModel(
								consumerPermission.PermissionID,
								model2.Value.Name,
								model2.Value.GroupName,
								model2.Value.Description,
								permission.FunctionalAreaResourceKey,
								model2.Key,
								consumerPermission.ValidPrivileges);

							if (!_assignedUniquePermissions.Contains(permissionModel))
							{
								_assignedUniquePermissions.Add(permissionModel);
							}
						}
					}
				}
			}

			// Auto-selects the first row so the qualifiers and indicators show data at once;
			// SelectedPermissionDisplay itself is not set here.
			if (sourceEntities.Any() && _assignedUniquePermissions.Any())
			{
				OnSelectedPermissionChanged(new[] { _assignedUniquePermissions.ElementAt(0) });
			}

			AssignedPermissionsChanged.RaiseEvent(this, new EventArgs());
		}

		/// <summary>
		/// Saves the changes to the underlying model.
		/// </summary>
		public void SaveChangesToModel()
		{
			// The working list is cast to the subtype that matches the model, and a mismatched
			// entry makes the cast throw when it is enumerated.
			if (Model is LormeNix.Infrastructure.SecurityFramework.Entity.ApplicationGroup)
			{
				var group = (LormeNix.Infrastructure.SecurityFramework.Entity.ApplicationGroup)Model;
				var privileges = _assignedPermissionPrivileges.Cast<GroupPermissionPrivilege>();
				ApplicationGroupBC.ReplacePermissionPrivileges(group, privileges);
			}
			else if (Model is LormeNix.Infrastructure.SecurityFramework.Entity.User)
			{
				var user = (LormeNix.Infrastructure.SecurityFramework.Entity.User)Model;
				var privileges = _assignedPermissionPrivileges.Cast<UserPermissionPrivilege>();
				UserBC.ReplaceAssignedPermissions(user, privileges);
				// When the signed-in user is edited, that user's cached privileges are reloaded so
				// the change applies to the running session.
				if (user.UserId == ((ISimpleLogonAPI)LogonAPI.Instance).CurrentlyLoggedInUserId)
				{
					LogonAPI.Instance.RefreshCurrentUserPrivileges();
				}
			}
		}
		#endregion // Public Methods

		#region Private Methods

		#region Commands Handler

		/// <summary>
		/// The parameter is the view's selected rows. On a null or empty selection, or one that
		/// mixes facility and non-facility permissions, the qualifier grid is cleared and the
		/// header indicators are recomputed from an empty list.
		/// </summary>
		private void OnSelectedPermissionChanged(object parameter)
		{
			_selectedAssignedUniquePermissions.Clear();
			var list = parameter as IList;
			if (list == null || list.Count == 0)
			{
				_permissionQualifiers.Clear();
				UpdateHeaderEnabledIndicators(_selectedAssignedUniquePermissions);
				return;
			}

			if (IsMixedInFacilitySpecificPermissions(list))
			{
				_permissionQualifiers.Clear();
				UpdateHeaderEnabledIndicators(_selectedAssignedUniquePermissions);
				return;
			}

			// Qualifier templates come only from the first selected row;
			// ProcessSelectedPermissionsPrivileges later applies edits made to them to every
			// selected row.
			_selectedAssignedUniquePermissions.AddRange(list.Cast<PermissionSelectionDisplayModel>());

			var permissionModel = list[0] as PermissionSelectionDisplayModel;
			// With isAddNew false the templates are then overwritten from the working list, so the
			// grid shows the current assignments.
			var templetePrivileges = GeneratePermissionQualifierTemplates(permissionModel, false);
			InitializePermissionQualifierTemplatePrivileges(templetePrivileges);

			// The collection is refilled item by item so the instance bound to the view stays the
			// same.
			_permissionQualifiers.Clear();
			foreach (var item in templetePrivileges)
			{
				_permissionQualifiers.Add(item);
			}

			// Treats every qualifier as selected, which fills _selectedPermissionQualifiers and
			// refreshes all five "in all" indicators.
			OnSelectedQualifierChanged(PermissionQualifiers);

			if (_assignedPermissionPrivileges != null && _selectedAssignedUniquePermissions != null)
			{
				_selectedPermissionPrivileges.Clear();
				foreach (var permissionPrivilege in _assignedPermissionPrivileges)
				{
					// Matches on permission id and dynamic entity id only, so every facility
					// variant of a selected row is included.
					if (_selectedAssignedUniquePermissions.Find(pp =>
						    pp.PermissionEntityId == permissionPrivilege.PermissionEntityId &&
						    pp.DynamicEntityId == permissionPrivilege.DynamicEntityId) != null)
					{
						_selectedPermissionPrivileges.Add(permissionPrivilege);
					}
				}
			}

			UpdateHeaderEnabledIndicators(_selectedAssignedUniquePermissions);
		}

		/// <summary>
		/// A null or empty selection returns early and keeps the previous
		/// _selectedPermissionQualifiers, so toggles still apply to the last non-empty selection.
		/// </summary>
		private void OnSelectedQualifierChanged(IList selectedPermissionPrivileges)
		{
			if (selectedPermissionPrivileges == null || selectedPermissionPrivileges.Count == 0)
			{
				return;
			}

			var pps = selectedPermissionPrivileges.Cast<PermissionPrivilege>();

			_selectedPermissionQualifiers.Clear();
			_selectedPermissionQualifiers.AddRange(pps);

			// Each header is recomputed from all qualifiers, not only from the selected ones.
			UpdateInAllIndicators(PermissionQualifiers, Privilege.All);
		}

		/// <summary>
		/// The parameter is the Privilege of the clicked column header. The header's bound
		/// tri-state value decides whether that flag is set on or cleared from every qualifier. A
		/// null (mixed) value changes nothing, and a privilege outside the five cases keeps status
		/// false, which clears the flag.
		/// </summary>
		private void OnTogglePrivilegeOnAllFacilities(object parameter)
		{
			if (parameter == null ||
				PermissionQualifiers.Any() == false)
			{
				return;
			}

			Privilege privilege = (Privilege)parameter;
			bool? status = false;
			switch (privilege)
			{
				case Privilege.Create:
					status = IsCreateInAll;
					break;
				case Privilege.Read:
					status = IsReadInAll;
					break;
				case Privilege.Update:
					status = IsUpdateInAll;
					break;
				case Privilege.Delete:
					status = IsDeleteInAll;
					break;
				case Privilege.Execute:
					status = IsExecuteInAll;
					break;
				default:
					break;
			}

			if (status.HasValue)
			{
				foreach (var model in PermissionQualifiers)
				{
					// For example, Read|Update with Create switched on becomes Create|Read|Update;
					// with Create switched off it stays Read|Update.
					model.Privilege = status.Value ?
						model.Privilege | privilege :
						model.Privilege & ~privilege;
					model.Privilege ^= privilege;
					model.Privilege ^= privilege;
				}
				
				// Pushes the qualifier flags into the working list for every selected row.
				ProcessSelectedPermissionsPrivileges(_selectedAssignedUniquePermissions, PermissionQualifiers);
			}
		}

		/// <summary>
		/// Replaces, rather than merges, each selected qualifier's flags with the whole Privilege
		/// value from the checkbox. It then applies them to the selected rows and refreshes the
		/// headers.
		/// </summary>
		private void OnTogglePrivilege(Dictionary<DependencyProperty, object> parameters)
		{
			if (_selectedPermissionQualifiers.Count == 0 && !parameters.ContainsKey(CheckBoxFlagsBehaviour.ValueProperty))
			{
				return;
			}

			var privilege = (Privilege)parameters[CheckBoxFlagsBehaviour.ValueProperty];

			foreach (var pp in _selectedPermissionQualifiers)
			{
				pp.Privilege = privilege;
			}

			ProcessSelectedPermissionsPrivileges(_selectedAssignedUniquePermissions, _selectedPermissionQualifiers);
			UpdateInAllIndicators(PermissionQualifiers, Privilege.All);
		}

		/// <summary>
		/// The parameter is the rows to remove. Matching working privileges are found by permission
		/// id and dynamic entity id, so every facility variant goes with its row.
		/// </summary>
		private void OnRemovePermission(IList selectedPermissions)
		{
			if (selectedPermissions != null && selectedPermissions.Count > 0)
			{
				var removedPermissions = selectedPermissions.Cast<PermissionSelectionDisplayModel>();

				// Locate PermissionPrivileges
				var privileges = _assignedPermissionPrivileges.Where(pp =>
					removedPermissions.Any(spp =>
						spp.PermissionEntityId == pp.PermissionEntityId &&
						spp.DynamicEntityId == pp.DynamicEntityId)).ToArray();

				// The system-permission check applies only when the model is a user; removing it
				// from a role is not checked.
				if (_model is User)
				{
					if (privileges.Any(pp => pp.PermissionEntityId == InfrastructureSecurityRegistrar.SystemPermissionId))
					{
						User user = (User)_model;
						// The maintenance mode permission can only be removed from a user when the user's role grants it
						// or another user still holds it; otherwise a warning is shown and nothing is removed.
						if (!_permissionService.DoesUserRoleContainMaintenanceModePermission(user))
						{
							List<User> otherUsersAndClients;
							// The user's own id is excluded from the search; when other users
							// still hold the permission, they are listed and removal then goes
							// ahead.
							bool otherUsersWithPermission = _permissionService.DoesOtherUserHaveMaintenanceModePermission(new[] { user.Id }, out otherUsersAndClients);
							if (otherUsersWithPermission)
							{
								_permissionService.DisplayUsersHaveMaintenanceModePermission(otherUsersAndClients);
							}
							else
							{
								MessageBoxEx.ShowWarningMessage(Resource.Permission_MaintenanceMode_CanNotRemove, String.Empty,
									MessageBoxEx.MessageBoxExButton.OK);
								return;
							}
						}
					}
				}

				// ToList materializes the lazy cast before the removals start.
				foreach (PermissionSelectionDisplayModel displayModel in removedPermissions.ToList())
				{
					_assignedUniquePermissions.Remove(displayModel);
				}

				foreach (PermissionPrivilege privilege in privileges.ToList())
				{
					_assignedPermissionPrivileges.Remove(privilege);
				}

				HasChanges = true;
			}
		}

		/// <summary>
		/// A null result from the dialog is ignored by AddPermissionsToAssignedPermissionsList.
		/// </summary>
		private void OnAddPermissions()
		{
			AddPermissionsToAssignedPermissionsList(_permissionService.ShowPermissionSelectionListDialog());
		}

		private void OnAddAllPermissions()
		{
			// Project-group permissions are offered only when the controller enables project
			// groups, matching the filter in ResetModel.
			AddPermissionsToAssignedPermissionsList(_permissionService.GetAllPermissionsAsDisplayModels(_controller.UseProjectGroups));
		}

		#endregion // Commands Handler

		/// <summary>
		/// Adds the specified collection of permission display models to the Assigned Permissions list.
		/// </summary>
		/// <param name="selectedItems">IEnumerable collection to include.</param>
		private void AddPermissionsToAssignedPermissionsList(IEnumerable<PermissionSelectionDisplayModel> selectedItems)
		{
			if (selectedItems != null)
			{
				var addedPermissions = false;

				foreach (var permissionModel in selectedItems)
				{
					// A row is added only when a model is loaded and no existing row has the same
					// permission id and dynamic entity id; for example, a permission already
					// present with a different DynamicEntityId still gets a new row.
					if (_assignedUniquePermissions != null &&
						_assignedUniquePermissions.FirstOrDefault(pm =>
												pm.PermissionEntityId == permissionModel.PermissionEntityId &&
												pm.DynamicEntityId == permissionModel.DynamicEntityId) == null &&
						_model != null)
					{
						// The generated templates go straight into the working list, with initial
						// flags chosen by GeneratePermissionQualifierTemplates for a new addition.
						var templatePrivileges = GeneratePermissionQualifierTemplates(permissionModel, true);
						foreach (var item in templatePrivileges)
						{
							_assignedPermissionPrivileges.Add(item);
						}

						_assignedUniquePermissions.Add(permissionModel);
						addedPermissions = true;
					}
				}

				if (addedPermissions)
				{
					HasChanges = true;
					AssignedPermissionsChanged.RaiseEvent(this, new EventArgs());
					// Selects the first offered item, which may be one that was already assigned
					// and was skipped above.
					SelectedPermissionDisplay = selectedItems.FirstOrDefault();
				}
			}
		}

		/// <summary>
		/// Expects [sample qualifier, qualifier list, Privilege]; any other shape returns false. It
		/// counts the qualifiers in the sample's facility that hold the flag and returns true only
		/// for a partial set. For example, if facility F has three qualifiers and two have Read,
		/// the result is true; 0 or 3 gives false. A qualifier without a facility matches only a
		/// sample without one.
		/// </summary>
		private bool OnCheckingThirdStatus(object parameter)
		{
			bool status = false;
			var parameters = parameter as IList<object>;
			if (parameters != null &&
				parameters.Count == 3)
			{
				var sample = parameters[0] as PermissionPrivilege;
				var privileges = parameters[1] as IEnumerable<PermissionPrivilege>;
				if (sample != null &&
					privileges != null &&
					parameters[2] != null)
				{
					var privilege = (Privilege)parameters[2];
					var tempPrivileges = privileges.Where(pp =>
					{
						if (sample.FacilitiesId != null ||
							pp.FacilitiesId != null)
						{
							if (sample.FacilitiesId != null &&
								pp.FacilitiesId != null)
							{
								return pp.FacilitiesId.Value == sample.FacilitiesId.Value;
							}

							return false;
						}

						return true;
					});
					int checkedCount = tempPrivileges.Count(pp => (pp.Privilege & privilege) != 0);

					status = checkedCount > 0 && checkedCount != tempPrivileges.Count();
				}
			}

			return status;
		}

		/// <summary>
		/// The manager BC is looked up by the permission's EntityTypeName; the as-cast yields null
		/// when that BC does not provide secure entities.
		/// </summary>
		private static ISecureEntitiesModelProvider GetManagerBCUsingType(IPermission dynamicPermission)
		{
			return ManagerBCMapper.Instance.GetManagerBC(dynamicPermission.EntityTypeName) as ISecureEntitiesModelProvider;
		}

		private string ResourceKeyToResourceStringConverter(string resourceKey)
		{
			// Falls back to the key itself when the resource lookup returns null.
			return GlobalResources.GetString(resourceKey, CultureInfo.CurrentCulture) ?? resourceKey;
		}

		/// <summary>
		/// True only for two or more rows where some but not all entities are facility permissions;
		/// for example, 3 rows with 1 facility permission give true, while 3 rows with 0 or 3 give
		/// false.
		/// </summary>
		private bool IsMixedInFacilitySpecificPermissions(IList permissions)
		{
			var rt = false;
			var entities = CreatePermissionEntitiesFromModels(permissions);
			if (entities != null &&
				entities.Count() > 1)
			{
				int count = entities.Count(pe => PermissionService.IsFacilityPermission(pe));

				rt = count != 0 && count != entities.Count();
			}

			return rt;
		}

		/// <summary>
		/// Loads the PermissionEntity of each row by id, one lookup per row, keeping order and
		/// duplicates.
		/// </summary>
		private static List<PermissionEntity> CreatePermissionEntitiesFromModels(IList permissions)
		{
			var models = permissions.Cast<PermissionSelectionDisplayModel>();
			var list = new List<PermissionEntity>();
			var pmb = ManagerBCMapper.Instance.GetManagerBC<PermissionManagerBC, PermissionEntity>();
			foreach (PermissionSelectionDisplayModel model in models)
			{
				var entity = pmb.Get(model.PermissionEntityId);
				list.Add(entity);
			}

			return list;
		}

		/// <summary>
		/// If any row is the maintenance-mode permission, or no display is current, every header is
		/// disabled. Otherwise the union of ValidPrivileges across the rows enables the matching
		/// headers; for example, Read and Read|Update enable Read and Update. With an empty list
		/// and a current display, the headers keep their previous values.
		/// </summary>
		private void UpdateHeaderEnabledIndicators(IList permissions)
		{
			var isMaintenanceMode = permissions.Cast<PermissionSelectionDisplayModel>().Any(x => x.IsMaintenanceModePermission);

			var entities = CreatePermissionEntitiesFromModels(permissions).ToArray();

			Privilege ops = Privilege.None;
			if (isMaintenanceMode || _selectedPermissionDisplay == null)
			{
				IsCreateHeaderEnabled = false;
				IsReaderHeaderEnabled = false;
				IsUpdateHeaderEnabled = false;
				IsDeleteHeaderEnabled = false;
				IsExecuteHeaderEnabled = false;
			}
			else
			{
				foreach (var entity in entities)
				{
					ops |= entity.ValidPrivileges;
					IsCreateHeaderEnabled = (ops & Privilege.Create) != 0;
					IsReaderHeaderEnabled = (ops & Privilege.Read) != 0;
					IsUpdateHeaderEnabled = (ops & Privilege.Update) != 0;
					IsDeleteHeaderEnabled = (ops & Privilege.Delete) != 0;
					IsExecuteHeaderEnabled = (ops & Privilege.Execute) != 0;
				}
			}
		}

		/// <summary>
		/// Only columns whose flag is in the mask are recomputed; a null or empty list leaves every
		/// indicator unchanged.
		/// </summary>
		private void UpdateInAllIndicators(IEnumerable<PermissionPrivilege> pps, Privilege privilege)
		{
			if (pps == null ||
				pps.Any() == false)
			{
				return;
			}

			bool? status = null;
			if (GetInAlllStatus(pps, privilege, Privilege.Create, out status))
			{
				IsCreateInAll = status;
			}

			if (GetInAlllStatus(pps, privilege, Privilege.Read, out status))
			{
				IsReadInAll = status;
			}

			if (GetInAlllStatus(pps, privilege, Privilege.Update, out status))
			{
				IsUpdateInAll = status;
			}

			if (GetInAlllStatus(pps, privilege, Privilege.Delete, out status))
			{
				IsDeleteInAll = status;
			}

			if (GetInAlllStatus(pps, privilege, Privilege.Execute, out status))
			{
				IsExecuteInAll = status;
			}
		}

		/// <summary>
		/// Returns false and leaves status null when checkingFlag is not in the mask. Otherwise
		/// status is true when every item holds the flag, false when none does, and null when some
		/// do; for example, 2 of 5 gives null, 0 of 5 false and 5 of 5 true.
		/// </summary>
		private bool GetInAlllStatus(IEnumerable<PermissionPrivilege> pps, Privilege indicators, Privilege checkingFlag, out bool? status)
		{
			status = null;
			if ((indicators & checkingFlag) != 0)
			{
				int allCount = pps.Count();
				int checkedCount = pps.Count(pp => (pp.Privilege & checkingFlag) != 0);
				status = checkedCount != 0 && checkedCount != allCount ? (bool?)null : checkedCount == allCount;

				return true;
			}

			return false;
		}

		/// <summary>
		/// Each selected row takes only the qualifiers that have no facility, or whose facility is
		/// valid for that row's permission, so a qualifier for a facility the permission does not
		/// allow is skipped for that row.
		/// </summary>
		private void ProcessSelectedPermissionsPrivileges(IList<PermissionSelectionDisplayModel> selectedPermissions, IList<PermissionPrivilege> permissionPrivileges)
		{
			if (selectedPermissions == null ||
				permissionPrivileges == null ||
				selectedPermissions.Count() == 0 ||
				permissionPrivileges.Count() == 0)
			{
				return;
			}

			foreach (var pe in selectedPermissions)
			{
				var validPermissionPrivileges = permissionPrivileges.Where(pp => pp.FacilitiesId == null ||
																			(pp.FacilitiesId != null && IsValidQualifier(pe.PermissionEntityId, pp.FacilitiesId.Value)));
				ApplyingPrivileges(pe, validPermissionPrivileges);
			}
		}

		private void ApplyingPrivileges(PermissionSelectionDisplayModel permissionModel, IEnumerable<PermissionPrivilege> validPermissionPrivileges)
		{
			if (permissionModel == null ||
				validPermissionPrivileges == null ||
				validPermissionPrivileges.Any() == false)
			{
				return;
			}

			// Existing working privileges of this permission are reused where a facility and
			// dynamic id match; only unmatched qualifiers create new entries.
			var permission = ManagerBCMapper.Instance.GetManagerBC<PermissionManagerBC, PermissionEntity>().Get(permissionModel.PermissionEntityId);
			var privileges = _assignedPermissionPrivileges.Where(pp => pp.PermissionEntityId.Equals(permission.Id));

			foreach (var validPp in validPermissionPrivileges)
			{
				// A working privilege matches when its facility is null or equal to the
				// qualifier's, and its dynamic id is null or equal to the row's; so a privilege
				// without a facility matches every qualifier.
				var pp = privileges.FirstOrDefault(assignedPp =>
					(assignedPp.FacilitiesId == null ||
						(assignedPp.FacilitiesId != null &&
						assignedPp.FacilitiesId.Equals(validPp.FacilitiesId))) &&
					(assignedPp.DynamicEntityId == null ||
						(assignedPp.DynamicEntityId != null &&
						assignedPp.DynamicEntityId.Equals(permissionModel.DynamicEntityId))));

				// With no match, a new privilege is created and added to the working list, and its
				// initial flags are overwritten below.
				if (pp == null)
				{
					if (validPp.FacilitiesId != null)
					{
						pp = NewQualifier(permissionModel, PermissionService.GetQualifier(permission, validPp.FacilitiesId.Value), validPp.Privilege);

						if (_controller.IsSingleFacility ||
							(pp.FacilitiesId != null && pp.FacilitiesId.Equals(validPp.FacilitiesId)))
						{
							pp.Privilege = pp.PermissionEntity.ValidPrivileges;
						}
					}
					else
					{
						pp = CreateNewPermissionPrivilege(permission, validPp.Privilege);
						pp.Privilege = pp.PermissionEntity.ValidPrivileges;
					}
					_assignedPermissionPrivileges.Add(pp);
				}

				// The final flags are the qualifier's flags masked by the permission's valid ones;
				// for example, valid Read|Update with qualifier Create|Read yields Read.
				pp.Privilege = permission.ValidPrivileges & validPp.Privilege;
			}
		}

		/// <summary>
		/// True only when the consumer-registered permission exists and lists the facility id among
		/// its valid facilities.
		/// </summary>
		private bool IsValidQualifier(Guid permissionId, Guid facilitiesId)
		{
			bool rt = false;
			IPermission permission = SecurityAPI.Instance.GetConsumerRegisteredPermission(permissionId);
			if (permission != null &&
				permission.ValidFacilitiesIds != null)
			{
				rt = permission.ValidFacilitiesIds.Any(qu => qu.Equals(facilitiesId));
			}

			return rt;
		}

		/// <summary>
		/// Builds one qualifier per valid facility of the consumer-registered permission, or a
		/// single qualifier when it has none, and returns an empty list when the permission is not
		/// registered. A facility qualifier keeps the flags NewQualifier gave it unless
		/// single-facility mode is on, or it is the user's home facility for a non-dynamic row;
		/// then it gets full ValidPrivileges. A single qualifier always gets full ValidPrivileges.
		/// </summary>
		private IList<PermissionPrivilege> GeneratePermissionQualifierTemplates(PermissionSelectionDisplayModel permissionModel, bool isAddNew)
		{
			var list = new List<PermissionPrivilege>();

			var permission = SecurityAPI.Instance.GetConsumerRegisteredPermission(permissionModel.PermissionEntityId);

			if (permission != null)
			{
				PermissionPrivilege pp;
				var permissionEntity = ManagerBCMapper.Instance.GetManagerBC<PermissionManagerBC, PermissionEntity>().Get(permissionModel.PermissionEntityId);
				// Generate permission privilege based on number of valid qualifiers on permission
				if (permission.ValidFacilitiesIds != null && permission.ValidFacilitiesIds.Count() > 0)
				{
					foreach (Guid id in permission.ValidFacilitiesIds.ToList())
					{
						Guid? facilityId = id;
						pp = NewQualifier(permissionModel, facilityId, Privilege.None, isAddNew);
						pp.PermissionEntity = permissionEntity;

						if (_controller.IsSingleFacility ||
							(facilityId != null && _userHomeFacilityId != null && facilityId.Value == _userHomeFacilityId.Value &&
							pp.DynamicEntityId == null))
						{
							pp.Privilege = pp.PermissionEntity.ValidPrivileges;
						}

						list.Add(pp);
					}
				}
				else
				{
					if (permissionModel.DynamicEntityId != null)
					{
						pp = CreateNewDynamicPermissionPrivilege(permissionModel, Privilege.None, permissionEntity, null, isAddNew);
					}
					else
					{
						pp = CreateNewPermissionPrivilege(permissionEntity, Privilege.None);
					}
					pp.PermissionEntity = permissionEntity;
					pp.Privilege = pp.PermissionEntity.ValidPrivileges;

					list.Add(pp);
				}
			}

			return list;
		}

		/// <summary>
		/// Overwrites each template's flags with those of the matching working privilege, found by
		/// entity, qualifier and dynamic id, or with None when there is no match.
		/// </summary>
		private void InitializePermissionQualifierTemplatePrivileges(IList<PermissionPrivilege> templates)
		{
			if (templates == null || templates.Count() == 0)
			{
				return;
			}

			foreach (PermissionPrivilege qualifier in templates)
			{
				if (qualifier != null)
				{
					PermissionPrivilege pp = null;
					if (qualifier.FacilitiesId == null)
					{
						pp = PermissionService.SearchingPermissionPrivilege(_assignedPermissionPrivileges,
							qualifier.PermissionEntity,
							null,
							qualifier.DynamicEntityId);
					}
					else
					{
						pp = PermissionService.SearchingPermissionPrivilege(_assignedPermissionPrivileges,
							qualifier.PermissionEntity,
							PermissionService.GetQualifier(qualifier.PermissionEntity, (Guid)qualifier.FacilitiesId),
							qualifier.DynamicEntityId);
					}

					if (pp != null)
					{
						qualifier.Privilege = pp.Privilege;
					}
					else
					{
						// Default to None.
						qualifier.Privilege = Privilege.None;
					}
				}
			}
		}

		/// <summary>
		/// Returns null when the permission id is not found. A static row gets a fresh privilege
		/// with the facility set; a dynamic row goes through CreateNewDynamicPermissionPrivilege,
		/// which may return an existing privilege or a copy.
		/// </summary>
		private PermissionPrivilege NewQualifier(PermissionSelectionDisplayModel permissionModel, Guid? facilitiesId, Privilege defaultPrivilege, bool isAddNew = false)
		{
			PermissionPrivilege pp = null;

			var permission = ManagerBCMapper.Instance.GetManagerBC<PermissionManagerBC, PermissionEntity>().Get(permissionModel.PermissionEntityId);
			if (permission != null)
			{
				if (permissionModel.DynamicEntityId == null)
				{
					pp = CreateNewPermissionPrivilege(permission, defaultPrivilege);
					pp.FacilitiesId = facilitiesId;
				}
				else
				{
					pp = CreateNewDynamicPermissionPrivilege(permissionModel, defaultPrivilege, permission, facilitiesId, isAddNew);
				}
			}
			return pp;
		}

		/// <summary>
		/// For users, an existing privilege with the same permission, dynamic entity and facility
		/// is returned as a copy. Otherwise a new one starts at defaultPrivilege and is raised to
		/// full ValidPrivileges when adding, if the facility is the home facility or the controller
		/// is single-facility. For groups, the facility is not matched, an existing privilege is
		/// returned itself, and a new one starts at full ValidPrivileges. Any other model gives
		/// null.
		/// </summary>
		private PermissionPrivilege CreateNewDynamicPermissionPrivilege(PermissionSelectionDisplayModel permissionModel, Privilege defaultPrivilege, PermissionEntity permissionEntity, Guid? facilityId = null, bool isAddNew = false)
		{
			var permission = SecurityAPI.Instance.GetConsumerRegisteredPermission(permissionModel.PermissionEntityId);

			if (Model is LormeNix.Infrastructure.SecurityFramework.Entity.User)
			{
				User user = Model as User;

				var privilege = user.PermissionPrivileges.ToList().FirstOrDefault(pp =>
					pp.PermissionEntityId == permissionModel.PermissionEntityId &&
					pp.DynamicEntityId == permissionModel.DynamicEntityId &&
					pp.FacilitiesId == facilityId);

				if (privilege == null)
				{
					var newPrivilege = new UserPermissionPrivilege(Guid.NewGuid(), defaultPrivilege, permission.PermissionID, facilityId, user.Id, null, permissionModel.DynamicEntityId);
					newPrivilege.PermissionEntity = permissionEntity;
					// Equals on Guid? compares values, so a null facility equals a null home
					// facility id; for example, a non-facility privilege on a role matches.
					if ((newPrivilege.FacilitiesId.Equals(_userHomeFacilityId) ||
						_controller.IsSingleFacility) && isAddNew)
					{
						newPrivilege.Privilege = permissionEntity.ValidPrivileges;
					}

					return newPrivilege;
				}

				return privilege.GetCopy(null) as UserPermissionPrivilege;
			}

			if (Model is ApplicationGroup)
			{
				ApplicationGroup group = Model as ApplicationGroup;

				var privilege = group.GroupPermissionPrivileges.ToList().FirstOrDefault(pp =>
					pp.PermissionEntityId == permissionModel.PermissionEntityId &&
					pp.DynamicEntityId == permissionModel.DynamicEntityId);

				if (privilege == null)
				{
					return new GroupPermissionPrivilege(Guid.NewGuid(), permission.ValidPrivileges, permission.PermissionID, facilityId, group.Id, null, permissionModel.DynamicEntityId);
				}

				return privilege as GroupPermissionPrivilege;
			}
			return null;
		}

		/// <summary>
		/// Picks GroupPermissionPrivilege or UserPermissionPrivilege from the model type and
		/// returns null for any other model.
		/// </summary>
		private PermissionPrivilege CreateNewPermissionPrivilege(PermissionEntity permissionEntity, Privilege defaultPrivilege)
		{
			if (Model is LormeNix.Infrastructure.SecurityFramework.Entity.ApplicationGroup)
			{
				return new GroupPermissionPrivilege(((LormeNix.Infrastructure.SecurityFramework.Entity.ApplicationGroup)Model).Id, permissionEntity) { Privilege = defaultPrivilege };
			}
			if (Model is LormeNix.Infrastructure.SecurityFramework.Entity.User)
			{
				return new UserPermissionPrivilege(((LormeNix.Infrastructure.SecurityFramework.Entity.User)Model).Id, permissionEntity) { Privilege = defaultPrivilege };
			}
			return null;
		}
		#endregion // Private Methods
	}
}
