using System;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.SecurityLogic;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;

namespace LormeNix.Administration.BusinessManagers.UserDefinedFields
{
    /// <summary>
    /// The user's rights on the user-defined field values of the projects screens, from the
    /// project management permission on user-defined fields (in the facility where one is given).
    /// </summary>
    public static class UserDefinedFieldPermission
    {
        /// <summary>
        /// Whether the user may read the user-defined values (in the facility).
        /// </summary>
        public static bool UserHasReadPermissionForUserDefinedField(Guid? facilityId)
        {
            return SecurityLogicAPI.GetCurrentUserPrivilege(ProjectManagementPermission.ManageUserDefinedFields, facilityId).HasReadPrivilege();
        }

        /// <summary>
        /// Whether the user may change the user-defined values (in the facility).
        /// </summary>
        public static bool UserHasUpdatePermissionForUserDefinedField(Guid? facilityId)
        {
            return SecurityLogicAPI.GetCurrentUserPrivilege(ProjectManagementPermission.ManageUserDefinedFields, facilityId).CanEdit();
        }
    }

    /// <summary>
    /// The user-defined field cells of the editable gadgets (the fields' value columns): editable
    /// with the update privilege on the user-defined values; the other cells are not this
    /// permission's to restrict.
    /// </summary>
    public class GadgetUserDefinedFieldPermission : IEditBusinessObjectPermission
    {
        public BusinessObjectPermission CanEdit(EditBusinessObjectRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var property = request.Property;
            bool isUserDefinedValue = property != null
                && (property.BusinessObjectMetadataId == Metadata.BusinessObjectUserDefinedField
                    || property.DynamicDataBusinessObjectType == CommonBusinessObjectType.UserDefinedField);
            if (!isUserDefinedValue)
            {
                return BusinessObjectPermission.Full;
            }

            return UserDefinedFieldPermission.UserHasUpdatePermissionForUserDefinedField(null)
                ? BusinessObjectPermission.Full
                : BusinessObjectPermission.None;
        }
    }
}
