/*
 * Creates facility-level settings for a user-defined field. CreateEntity starts a new setting as
 * active for the facility, using the system default and with an empty facility default. When this
 * component is a child of a master container, the container type is its only parent type.
 */
namespace LormeNix.Common.BusinessLogic.UserDefinedFields
{
    using System;

    using LormeNix.Common.BusinessEntities.UserDefinedFields;
    using LormeNix.Common.DataAccess.UserDefinedFields;
    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.BC;
    using LormeNix.Infrastructure.Entity;

    /// <summary>
    /// This class connect the application layer to the database.
    /// </summary>
    public class ConfigureUserDefinedFieldBC : ChildEntityBC<ConfigureUserDefinedField>
    {
        /// <summary>
        /// Message id naming the message shown when a user-defined field can't be deleted.
        /// </summary>
        private const string UserDefinedField_UserDefinedFieldCanNotBeDeletedMsgId = "UserDefinedField_UserDefinedFieldCanNotBeDeletedMsg";

        public static ConfigureUserDefinedField CreateEntity(UserDefinedField userDefinedField, Guid facilityId)
        {
            ConfigureUserDefinedField configureUserDefinedField = new ConfigureUserDefinedField
            {
                UserDefinedField = userDefinedField,
                FacilityId = facilityId,
                IsActiveForFacility = true,
                UseSystemDefault = true,
                FacilityDefaultValue = string.Empty,
                FacilityDefaultId = null
            };

            return configureUserDefinedField;
        }

        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            // The master container type is returned as the sole parent type.
            return new[] { masterContainerType };
        }
    }
}
