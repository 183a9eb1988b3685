using System;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
    /// <summary>
    /// Attribute that indicates that the user must be given @permission in order for the property to show and be editable.
    /// </summary>
    public class RequiresSecurityPermissionAttribute : RequirementAttribute
    {
        /// <summary>
        /// Any enum value; the display setting checks it for the Update privilege.
        /// </summary>
        private readonly Enum _permission;

        public RequiresSecurityPermissionAttribute(Enum permission)
        {
            _permission = permission;
        }

        public Enum Permission => _permission;
    }
}
