/*
 * Represents one permission as a row in a selection list. It holds the descriptive data fixed at
 * construction plus an editable Privilege. Setting Privilege raises a change notification only
 * when the value really changes. Whether the permission is a system permission is asked of
 * SecurityAPI once, in the constructor, and exposed as IsMaintenanceModePermission.
 */
using System;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;

namespace LormeNix.Admin.UI.Shared
{
    public class PermissionSelectionDisplayModel : ObservableObject
    {
        private readonly Guid _permissionId;
        private readonly string _displayName;
        private readonly string _groupName;
        private readonly string _description;
        private readonly string _functionalAreaResourceKey;
        private readonly Guid? _dynamicEntityId;
        private readonly bool _isMaintenanceModePermission;
        /// <summary>
        /// Privilege is the only mutable field here, so it is the only value bindings can see
        /// change.
        /// </summary>
        private Privilege _privilege;

        public PermissionSelectionDisplayModel(Guid permissionId, string displayName, string groupName, string description, string functionalAreaResourceKey, Guid? dynamicEntityId, Privilege privilege)
        {
            _permissionId = permissionId;
            _displayName = displayName;
            _groupName = groupName;
            _description = description;
            _functionalAreaResourceKey = functionalAreaResourceKey;
            _dynamicEntityId = dynamicEntityId;
            _privilege = privilege;

            // Evaluated once per instance, so the flag does not follow any later change in
            // SecurityAPI. It stays false unless this check succeeds.
            if (SecurityAPI.Instance.IsSystemPermissionId(_permissionId))
                _isMaintenanceModePermission = true;
        }

        /// <summary>
        /// Exposes the constructor's permissionId under a different name.
        /// </summary>
        public Guid PermissionEntityId => _permissionId;

        public string DisplayName => _displayName;

        public string GroupName => _groupName;

        public string Description => _description;

        public string FunctionalAreaResourceKey => _functionalAreaResourceKey;

        public Guid? DynamicEntityId => _dynamicEntityId;

        public Privilege Privilege
        {
            get => _privilege;
            set
            {
                // Assigning an equal value returns early, so bindings get no notification for a
                // value that has not changed.
                if (_privilege == value)
                {
                    return;
                }
                _privilege = value;
                OnPropertyChanged("Privilege");
            }
        }

        /// <summary>
        /// Fixed for the lifetime of the instance and never raises change notification.
        /// </summary>
        public bool IsMaintenanceModePermission => _isMaintenanceModePermission;
    }
}
