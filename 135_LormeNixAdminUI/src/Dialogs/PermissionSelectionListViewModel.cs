using LormeNix.Administration.Resources;
using LormeNix.Admin.UI.Services;
using LormeNix.Admin.UI.Shared;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
using Prism.Commands;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;

namespace LormeNix.Admin.UI.Dialogs
{
    /// <summary>
    /// Stores the name and group name column headers for a permission.
    /// </summary>
    public class PermissionSelectionListHeaders
    {
        private readonly string _nameHeader;
        private readonly string _groupNameHeader;
        private bool _hideSpecificDynamicColumns;

        /// <summary>
        /// The permission's name column header.
        /// </summary>
        public string NameHeader { get { return _nameHeader; } }

        /// <summary>
        /// The permission's group name column header.
        /// </summary>
        public string GroupNameHeader { get { return _groupNameHeader; } }

        /// <summary>
        /// Indicates that the UI will be hiding the Added by and Last Modified by document database generated columns.
        /// </summary>
        public bool HideSpecificDynamicColumns { get { return _hideSpecificDynamicColumns; } }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="nameHeader">Name column header</param>
        /// <param name="groupNameHeader">Group name column header</param>
        /// <param name="hideSpecificDynamicColumns">Indicates that the UI will be hiding the Added by and Last Modified by document database generated columns.</param>
        public PermissionSelectionListHeaders(string nameHeader, string groupNameHeader, bool hideSpecificDynamicColumns)
        {
            _nameHeader = nameHeader;
            _groupNameHeader = groupNameHeader;
            _hideSpecificDynamicColumns = hideSpecificDynamicColumns;
        }
    }

    /// <summary>
    /// Dialog to handle collecting permissions
    /// </summary>
    public class PermissionSelectionListViewModel : EmptyViewModel
    {
        private readonly IAdminController _controller;
        private readonly DelegateCommand _selectCommand;
        private readonly DelegateCommand _cancelCommand;
        private readonly DelegateCommand _selectedFunctionalAreaChanged;
        private readonly DelegateCommand _selectAllCommand;
        private readonly DelegateCommand _deselectAllCommand;
        private List<PermissionSelectionDisplayModel> _consumerRegisteredPermissions;
        private PermissionSelectionDisplayModel _updateNotificationPermission;
        private IList _permissionsView;
        private ICollectionView _functionalAreas;
        private string _nameColumnHeader;
        private string _groupNameColumnHeader;
        /// <summary>
        /// One instance for the dialog's whole lifetime, so bindings to SelectedItems stay valid.
        /// </summary>
        private readonly ObservableCollection<PermissionSelectionDisplayModel> _selectedItems = new ObservableCollection<PermissionSelectionDisplayModel>();
        /// <summary>
        /// Filled by PermissionService during Initialize and read on every area change.
        /// </summary>
        private readonly Dictionary<string, PermissionSelectionListHeaders> _keyHeadersMapper = new Dictionary<string, PermissionSelectionListHeaders>();
        private bool _hideDynamicPermissionColumns;

        /// <summary>
        /// Contructor
        /// </summary>
        public PermissionSelectionListViewModel(IAdminController controller)
        {
            _selectCommand = new DelegateCommand(SelectPermissions);
            _cancelCommand = new DelegateCommand(Cancel);
            _selectedFunctionalAreaChanged = new DelegateCommand(FunctionalAreaChanged);
            _selectAllCommand = new DelegateCommand(SelectAll);
            _deselectAllCommand = new DelegateCommand(DeselectAll);
            _controller = controller;
        }

        /// <summary>
        /// Provides the column name header.
        /// </summary>
        public string NameColumnHeader
        {
            get
            {
                return _nameColumnHeader;
            }
            set
            {
                base.Set(ref _nameColumnHeader, value, nameof(NameColumnHeader));
            }
        }

        /// <summary>
        /// Provides the group name column header.
        /// </summary>
        public string GroupNameColumnHeader
        {
            get
            {
                return _groupNameColumnHeader;
            }
            set
            {
                base.Set(ref _groupNameColumnHeader, value, nameof(GroupNameColumnHeader));
            }
        }

        /// <summary>
        /// The list of functional areas
        /// </summary>
        public ICollectionView FunctionalAreas
        {
            get
            {
                return _functionalAreas;
            }
            set
            {
                base.SetObject(ref _functionalAreas, value, nameof(FunctionalAreas));
            }
        }

        /// <summary>
        /// The list of permissions for the selected functional area
        /// </summary>
        public IList PermissionsView
        {
            get
            {
                return _permissionsView;
            }
            set
            {
                base.SetObject(ref _permissionsView, value, nameof(PermissionsView));
            }
        }

        /// <summary>
        /// Permissions the user has selected to be used by whatever called the permission selection dialog
        /// </summary>
        public ObservableCollection<PermissionSelectionDisplayModel> SelectedItems
        {
            get
            {
                return _selectedItems;
            }
        }

        /// <summary>
        /// Determines whether the added by and last modified by columns will be hidden.
        /// </summary>
        public bool HideDynamicPermissionColumns
        {
            get
            {
                return _hideDynamicPermissionColumns;
            }
            set
            {
                base.Set(ref _hideDynamicPermissionColumns, value, nameof(HideDynamicPermissionColumns));
            }
        }

        /// <summary>
        /// Select button command
        /// </summary>
        public ICommand SelectCommand
        {
            get
            {
                return _selectCommand;
            }
        }

        /// <summary>
        /// Cancel button command
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand;
            }
        }

        /// <summary>
        /// Selected functional area changed command
        /// </summary>
        public ICommand SelectedFunctionalAreaChanged
        {
            get
            {
                return _selectedFunctionalAreaChanged;
            }
        }

        /// <summary>
        /// Select all button command
        /// </summary>
        public ICommand SelectAllCommand
        {
            get
            {
                return _selectAllCommand;
            }
        }

        /// <summary>
        /// Deselect all button commnd
        /// </summary>
        public ICommand DeselectAllCommand
        {
            get
            {
                return _deselectAllCommand;
            }
        }

        /// <summary>
        /// Initializes the dialog's permissions list with all of the permissions defined by the consumer application
        /// </summary>
        /// <param name="availablePermissionIds">A list of the available permissions to display; All will be displayed if null and any specified not found will be ignored</param>
        public void Initialize(IList<Guid> availablePermissionIds)
        {
            PermissionManagerBC permissionManagerBC = ManagerBCMapper.Instance.GetManagerBC<PermissionManagerBC, PermissionEntity>();
            // A null list means every permission is loaded; otherwise only the requested ids, and
            // ids with no match are dropped.
            IEnumerable<PermissionEntity> permissions = availablePermissionIds == null ? permissionManagerBC.GetAllPermissionEntities() : permissionManagerBC.GetSpecifiedPermissionEntities(availablePermissionIds);
            List<string> functionalAreas = new List<string>();
            // These headers are passed to the processing call as the default, with the name header
            // from resources, no group name header and the dynamic columns shown; how the call
            // uses them per area is decided there.
            PermissionSelectionListHeaders perminssionSelectionListHeaders = new PermissionSelectionListHeaders(Resource.PermissionSelectionListHeaders_Name, string.Empty, false);
            // This call fills functionalAreas and _keyHeadersMapper as side effects, so both must
            // be empty beforehand and must be read only after it returns.
            _consumerRegisteredPermissions = PermissionService.ProcessPermissionsForDisplayModels(permissions, false, functionalAreas, perminssionSelectionListHeaders, _keyHeadersMapper, _controller.UseProjectGroups);
            // Stays null when the update-notification permission is not among the loaded
            // permissions, and in that case SelectPermissions adds nothing automatically.
            _updateNotificationPermission = _consumerRegisteredPermissions.FirstOrDefault(perm => SecurityAPI.Instance.IsUpdateNotificationPermissionId(perm.PermissionEntityId));
            // Sorting has to happen before the view is built, because the default view starts with
            // its current item on the first entry, so the alphabetically first area is shown
            // first.
            functionalAreas.Sort();
            FunctionalAreas = CollectionViewSource.GetDefaultView(functionalAreas);
            // The command only fires when the user changes the area, so it is called once here to
            // fill the list and headers for the initial area.
            FunctionalAreaChanged();
        }

        /// <summary>
        /// Close the dialog and command permissions that have been chosen
        /// </summary>
        private void SelectPermissions()
        {
            // The automatic addition only applies when the update-notification permission was
            // loaded into this dialog.
            if (_updateNotificationPermission != null)
            {
                bool containsMaintenancePermission = false;
                bool containsUpdateNotificationPermission = false;

                // A model flagged as a maintenance-mode permission is never compared with the
                // update-notification permission, because the check is an else-if.
                foreach (PermissionSelectionDisplayModel selectedDisplayModel in _selectedItems)
                {
                    if (selectedDisplayModel.IsMaintenanceModePermission)
                    {
                        containsMaintenancePermission = true;
                    }
                    else if (selectedDisplayModel == _updateNotificationPermission)
                    {
                        containsUpdateNotificationPermission = true;
                    }
                }

                if (containsMaintenancePermission && !containsUpdateNotificationPermission)
                {
                    // The item is added after the loop finishes, because adding to _selectedItems
                    // while enumerating it would throw. It is added once at most, so picking
                    // several maintenance-mode permissions does not duplicate it.
                    _selectedItems.Add(_updateNotificationPermission);
                }
            }

            // This closes with a positive result only after the selection is final, so the caller
            // reads SelectedItems including any added permission.
            base.OnRequestClose(true);
        }

        /// <summary>
        /// Close the dialog without doing anything
        /// </summary>
        private void Cancel()
        {
            // A negative result tells the caller to ignore SelectedItems.
            base.OnRequestClose(false);
        }

        /// <summary>
        /// Updates the list of permissions with those matching the newly selected functional area
        /// </summary>
        private void FunctionalAreaChanged()
        {
            // Filters on the area key held as the view's current item. ToList gives a fresh list,
            // so the setter sees a new reference and the grid rebinds.
            PermissionsView = _consumerRegisteredPermissions.Where(permission => permission.FunctionalAreaResourceKey == (string)FunctionalAreas.CurrentItem).ToList();
            // Headers are read for the same current item, so this must stay paired with the
            // permission refresh.
            SetColumnHeaders();
        }

        private void SetColumnHeaders()
        {
            // The mapper is keyed by functional area resource key, the same value used to filter
            // permissions above.
            PermissionSelectionListHeaders headers = null;
            string areaKey = (string)FunctionalAreas.CurrentItem;
            if (areaKey == null || !_keyHeadersMapper.TryGetValue(areaKey, out headers) || headers == null)
            {
                headers = new PermissionSelectionListHeaders(Resource.PermissionSelectionListHeaders_Name, string.Empty, false);
            }
            NameColumnHeader = headers.NameHeader;
            GroupNameColumnHeader = headers.GroupNameHeader;
            HideDynamicPermissionColumns = headers.HideSpecificDynamicColumns;
        }

        /// <summary>
        /// Select all of the available permissions
        /// </summary>
        private void SelectAll()
        {
            // Clearing first stops duplicates when some items are already selected, and it drops
            // selections made under other functional areas. Only the permissions of the current
            // area end up selected.
            DeselectAll();
            foreach (PermissionSelectionDisplayModel permission in PermissionsView)
            {
                SelectedItems.Add(permission);
            }
        }

        /// <summary>
        /// Deselect all of the permissions
        /// </summary>
        private void DeselectAll()
        {
            // The collection is cleared rather than replaced because it is readonly and views bind
            // to this instance.
            SelectedItems.Clear();
        }
    }
}
