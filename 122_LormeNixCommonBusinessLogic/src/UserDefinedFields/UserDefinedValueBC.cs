using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.DataAccess.UserDefinedFields;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessLogic.UserDefinedFields
{
    /// <summary>
    /// Business logic for the UserDefinedValue class.
    /// </summary>
    public class UserDefinedValueBC : ChildEntityBC<UserDefinedValue>
    {
        /// <summary>
        /// Creates a UserDefinedValue for a specific UserDefinedField.
        /// </summary>
        /// <param name="configureUserDefinedField">The parent configured user defined field.</param>
        /// <param name="ownerId">The parent BusinessEntity id.</param>
        /// <param name="parentType">The parent BusinessEntity type.</param>
        /// <returns>A new UserDefinedValue object.</returns>
        public static UserDefinedValue CreateUserDefinedValue(ConfigureUserDefinedField configureUserDefinedField, Guid ownerId, Type parentType)
        {
            UserDefinedValue returnItem = new UserDefinedValue();
            returnItem.UserDefinedField = configureUserDefinedField.UserDefinedField;
            returnItem.UserDefinedFieldId = configureUserDefinedField.UserDefinedFieldId;
            // FieldValue and ValueId come from the same source, system or facility, chosen by
            // UseSystemDefault; changing one branch without the other leaves a value whose text
            // and id disagree.
            returnItem.FieldValue = configureUserDefinedField.UseSystemDefault ? configureUserDefinedField.UserDefinedField.SystemDefaultValue : configureUserDefinedField.FacilityDefaultValue;
            // When UseSystemDefault is true, configureUserDefinedField.UserDefinedField must be
            // loaded or this throws NullReferenceException.
            returnItem.ValueId = configureUserDefinedField.UseSystemDefault ? configureUserDefinedField.UserDefinedField.SystemDefaultId : configureUserDefinedField.FacilityDefaultId;
            returnItem.OwnerId = ownerId;

            // OwnerType is derived from the parent's runtime type, so the same parentType must be
            // passed as the entity that owns ownerId.
            returnItem.OwnerType = UserDefinedValueDAC.GetOwnerType(parentType);
            return returnItem;
        }

        /// <summary>
        /// Gets all the possible parent types for child collections on the master container class.
        /// Ex. For a collection of type List(Of OperationalCenter), we have a UCOwner ParentType on the
        /// OperationalCenter so we'll return the UCMasterOwner type.
        /// </summary>
        /// <param name="masterContainerType">The collection type to check (will usually be EntityCollection(Of T) but could be broken up by type).</param>
        /// <returns>A Type() of the possible parent types.</returns>
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            return this.GetParentTypes(masterContainerType);
        }

        /// <summary>
        /// Get proper parent type for fields that contain Entity Collections
        /// </summary>
        /// <param name="containerType">The type of the object that we are checking for types.</param>
        /// <returns>A list of types.</returns>
        private Type[] GetParentTypes(Type containerType)
        {
            List<Type> types = new List<Type>();
            // The search walks the container's fields, so a UserDefinedValue collection reached
            // only through a property is not found.
            FieldInfo[] fields = ReflectionHelper.GetFields(containerType);
            foreach (FieldInfo field in fields)
            {
                if (field.FieldType == typeof(EntityCollection<UserDefinedValue>))
                {
                    // The container is added once per matching field, so a type holding two such
                    // collections appears twice in the result.
                    types.Add(containerType);
                }
                else if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(EntityCollection<>) && field.FieldType.GetGenericArguments().First() != containerType)
                {
                    types.AddRange(GetParentTypes(field.FieldType.GetGenericArguments().First()));
                }
            }

            return types.ToArray();
        }
    }
}
