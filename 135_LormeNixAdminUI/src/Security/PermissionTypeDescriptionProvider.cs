using System;
using System.Collections.Generic;
using System.Text;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Infrastructure.Entity;
using LormeNix.Administration.Resources;

namespace LormeNix.Admin.UI.Security
{
    /// <summary>
    /// Provides extended visual information about the PermissionType objects.
    /// </summary>
    public class PermissionTypeDescriptionProvider : BaseTypeDescriptionProvider<PermissionEntity>
    {
        /// <summary>
        /// Initializes the type description provider.
        /// </summary>
        public PermissionTypeDescriptionProvider()
            : base()
        {
        }

        /// <summary>
        /// Returns the mapping between the extended property name and the <see cref="Func"/>
        /// returning the property's value.
        /// </summary>
        /// <returns>A <see cref="IDictionary"/> with property names as keys and <see cref="Func"/>
        /// with argument the object instance and return type the extended property's type.
        /// </returns>
        public override IDictionary<string, Func<object, object>> GetExtendedPropertyMetadata()
        {
            // The keys must match the FieldName of the grid columns that show these values.
            return new Dictionary<string, Func<object, object>>
            {
                {"PermissionName", GetPermissionName},
                {"FunctionalAreaName", GetFunctionalAreaName}
            };
        }

        /// <summary>
        /// Gets the resource key of the permission's name.
        /// </summary>
        /// <param name="permissionEntity">The instance of the <see cref="PermissionEntity"/></param>
        /// <returns>The permission's resource key, or an empty string.</returns>
        public object GetPermissionName(object permissionEntity)
        {
            PermissionEntity permission = permissionEntity as PermissionEntity;
            if (permission != null)
            {
                // Returns the resource key rather than the translated text; translation is left to
                // the consumer.
                return permission.PermissionResourceKey;
            }
            // A non-PermissionEntity argument yields an empty string instead of null, so the
            // column shows blank.
            return string.Empty;
        }

        /// <summary>
        /// Gets the resource key of the permission's functional area.
        /// </summary>
        /// <param name="permissionEntity">The instance of the <see cref="PermissionEntity"/></param>
        /// <returns>The functional area's resource key, or an empty string.</returns>
        public object GetFunctionalAreaName(object permissionEntity)
        {
            PermissionEntity permission = permissionEntity as PermissionEntity;
            if (permission != null)
            {
                return permission.FunctionalAreaResourceKey;
            }
            return string.Empty;
        }

        /// <summary>
        /// Handles the custom naming of the enums in the combo boxes.
        /// </summary>
        /// <param name="e">The enum as it is in code.</param>
        /// <returns>The friendly name.</returns>
        public static string GetName(Enum e)
        {
            // The key is the enum type name and member name joined by an underscore, e.g. an enum
            // Color with member Red gives "Color_Red".
            string key = e.GetType().Name + "_" + e.ToString();
            String translatedValue = GlobalResources.GetString(key);

            // Falls back to the raw key when no resource is found, so a missing translation is
            // visible rather than blank.
            if (translatedValue == null)
            {
                return key;
            }
            return translatedValue;
        }
    }
}
