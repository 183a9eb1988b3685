/*
 * Models a cacheable application group with a name, a description and a note, plus three child
 * collections: permission privileges, role assignments and directory groups. Every constructor
 * creates all three collections. Each one is exposed twice: as a read-only public view and as an
 * internal mutable EntityCollection for code in the same assembly. The group also acts as an
 * IPermissionPrivilegeContainer and presents its group privileges as base PermissionPrivilege
 * items.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using System.Data.SqlTypes;

namespace LormeNix.Infrastructure.SecurityFramework.Entity
{
    [Serializable]
    public class ApplicationGroup : CacheableEntity, IPermissionPrivilegeContainer
    {
        /// <summary>
        /// The text fields start as empty strings only for the parameterless constructor; the other
        /// constructors store whatever is passed, null included.
        /// </summary>
        string _name = string.Empty;
        string _description = string.Empty;
        string _notes = string.Empty;
        private EntityCollection<GroupPermissionPrivilege> _permissionPrivileges;
        private EntityCollection<ApplicationGroupRole> _assignedRoles;
        private EntityCollection<ActiveDirectoryGroup> _adGroups;

        public string Description
        {
            get { return _description; }
            set { Set(ref _description, value); }
        }

        public string Note
        {
            get { return _notes; }
            set { Set(ref _notes, value); }
        }

        /// <summary>
        /// Each read creates a new ReadOnlyObservableCollection wrapper over the live collection,
        /// so the view shows later changes but cannot be used to modify it; the same holds for
        /// AssignedRoles and ADGroups.
        /// </summary>
        public IReadOnlyList<GroupPermissionPrivilege> GroupPermissionPrivileges =>
            new ReadOnlyObservableCollection<GroupPermissionPrivilege>(_permissionPrivileges);

        internal EntityCollection<GroupPermissionPrivilege> GroupPermissionPrivilegesCollection => _permissionPrivileges;

        public string Name
        {
            get { return _name; }
            set { Set(ref _name, value); }
        }

        public IReadOnlyList<ApplicationGroupRole> AssignedRoles =>
            new ReadOnlyObservableCollection<ApplicationGroupRole>(_assignedRoles);

        internal EntityCollection<ApplicationGroupRole> AssignedRolesCollection => _assignedRoles;

        public IReadOnlyList<ActiveDirectoryGroup> ADGroups =>
            new ReadOnlyObservableCollection<ActiveDirectoryGroup>(_adGroups);

        internal EntityCollection<ActiveDirectoryGroup> ADGroupsCollection => _adGroups;

        public ApplicationGroup()
        {
            _permissionPrivileges = new EntityCollection<GroupPermissionPrivilege>();
            _assignedRoles = new EntityCollection<ApplicationGroupRole>();
            _adGroups = new EntityCollection<ActiveDirectoryGroup>();
        }

        public ApplicationGroup(Guid id, string name, string description, string notes)
            : base(id)
        {
            _name = name;
            _description = description;
            _notes = notes;
            _permissionPrivileges = new EntityCollection<GroupPermissionPrivilege>();
            _assignedRoles = new EntityCollection<ApplicationGroupRole>();
            _adGroups = new EntityCollection<ActiveDirectoryGroup>();
        }

        public ApplicationGroup(Guid id, string name, string description, string notes, SqlBinary timeStamp)
            : base(id)
        {
            _name = name;
            _description = description;
            _notes = notes;
            _permissionPrivileges = new EntityCollection<GroupPermissionPrivilege>();
            _assignedRoles = new EntityCollection<ApplicationGroupRole>();
            _adGroups = new EntityCollection<ActiveDirectoryGroup>();
            TimeStamp = timeStamp;
        }

        /// <summary>
        /// Copies the text values and TimeStamp from appGroup and takes over its privilege and role
        /// collections by reference, so later edits to those collections show in both groups; this
        /// instance keeps its own directory-group collection, and a null appGroup throws
        /// NullReferenceException.
        /// </summary>
        public void Copy(ApplicationGroup appGroup)
        {
            _name = appGroup.Name;
            _description = appGroup.Description;
            _notes = appGroup.Note;
            _permissionPrivileges = appGroup.GroupPermissionPrivilegesCollection;
            _assignedRoles = appGroup.AssignedRolesCollection;
            TimeStamp = appGroup.TimeStamp;
        }

        /// <summary>
        /// Explicit interface member, so the privileges appear under this name only when the object
        /// is held as IPermissionPrivilegeContainer; each item is cast lazily during enumeration.
        /// </summary>
        IEnumerable<PermissionPrivilege> IPermissionPrivilegeContainer.PermissionPrivileges => _permissionPrivileges.Cast<PermissionPrivilege>();
    }
}
