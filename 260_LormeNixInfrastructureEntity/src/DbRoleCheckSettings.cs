/*
 * Carries one role check's user, role, scope, membership result and error text as plain mutable
 * properties with no validation. HasError is not stored; it is computed from ErrorMessage.
 */
using System;

namespace LormeNix.Infrastructure.Entity
{
    public sealed class DbRoleCheckSettings
    {
        private String _userName;
        private DBRoleCheckLocation _roleCheckLocation;
        private String _roleName;
        private bool _hasRoleMembership;
        private String _errorMessage;

        public String UserName
        {
            get
            {
                return _userName;
            }

            set
            {
                _userName = value;
            }
        }

        public DBRoleCheckLocation RoleCheckLocation
        {
            get
            {
                return _roleCheckLocation;
            }

            set
            {
                _roleCheckLocation = value;
            }
        }

        public String RoleName
        {
            get
            {
                return _roleName;
            }

            set
            {
                _roleName = value;
            }
        }

        public bool HasRoleMembership
        {
            get
            {
                return _hasRoleMembership;
            }

            set
            {
                _hasRoleMembership = value;
            }
        }

        public bool HasError
        {
            get
            {
                // Null, empty or whitespace-only messages such as "  " count as no error, so
                // setting ErrorMessage to any of these makes HasError false.
                return !String.IsNullOrWhiteSpace(_errorMessage);
            }
        }

        public String ErrorMessage
        {
            get
            {
                return _errorMessage;
            }

            set
            {
                _errorMessage = value;
            }
        }

        /// <summary>
        /// Leaves every field at its default: null strings, Server scope (enum value 0) and false
        /// membership.
        /// </summary>
        public DbRoleCheckSettings()
        {
        }
    }
}
