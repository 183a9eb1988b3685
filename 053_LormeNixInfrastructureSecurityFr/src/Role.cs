/*
 * Cacheable role with a name, a description and a note. It owns a collection of permission
 * privileges and a collection of user-role links, and each collection can be replaced through a
 * setter that notifies only when a different instance is assigned. Every constructor chains back
 * to the parameterless one, so both collections exist before any field is set. Clone returns a
 * copy whose collections come from CloningHelper.DeepCloneList.
 */
using System;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using System.Data.SqlTypes;

namespace LormeNix.Infrastructure.SecurityFramework.Entity
{
    [Serializable]
    public class Role : CacheableEntity
    {
        private string _name;
        private string _description;
        private string _note;
        private EntityCollection<RolePermissionPrivilege> _rolePermissions;
        private EntityCollection<UserRole> _userRoles;


        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    OnPropertyChanged("Description");
                }
            }
        }


        public string Note
        {
            get { return _note; }
            set
            {
                if (_note != value)
                {
                    _note = value;
                    OnPropertyChanged("Notes");
                }
            }
        }

        public EntityCollection<RolePermissionPrivilege> RolePermissions
        {
            get { return _rolePermissions; }
            set
            {
                if (ReferenceEquals(_rolePermissions, value) == false)
                {
                    _rolePermissions = value;
                    OnPropertyChanged(nameof(RolePermissions));
                }
            }
        }

        public EntityCollection<UserRole> UserRoles
        {
            get { return _userRoles; }
            set
            {
                if (ReferenceEquals(_userRoles, value) == false)
                {
                    _userRoles = value;
                    OnPropertyChanged(nameof(UserRoles));
                }
            }
        }

        public Role() : base()
        {
            _rolePermissions = new EntityCollection<RolePermissionPrivilege>();
            _userRoles = new EntityCollection<UserRole>();
        }

        /// <summary>
        /// Chains to this() so the collections are created first, then writes the inherited _id
        /// directly.
        /// </summary>
        public Role(Guid id) : this()
        {
            _id = id;
        }

        /// <summary>
        /// The fields are assigned directly after this(id) has run, so loading a role raises no
        /// change notifications.
        /// </summary>
        public Role(Guid id, string name, string description, string note, SqlBinary timeStamp) : this(id)
        {
            this._name = name;
            this._description = description;
            this._note = note;
            this.TimeStamp = timeStamp;
        }

        /// <summary>
        /// Clones the base state, then sets both collections on the clone to DeepCloneList copies
        /// of this role's lists; the assignments go through the setters, which notify whenever the
        /// new list is a different instance.
        /// </summary>
        public override object Clone()
        {
            var clone = (Role)base.Clone();
            clone.UserRoles = CloningHelper.DeepCloneList(_userRoles);
            clone.RolePermissions = CloningHelper.DeepCloneList(_rolePermissions);

            return clone;
        }
    }
}
