using System;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessLogic.UserDefinedFields;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.UserDefinedFields
{
    /// <summary>
    /// The manager controller of the user-defined values that a project, order, structure, item or
    /// group holds, as the projects screens (part 182) get it from the manager mapper.
    /// </summary>
    public class UserDefinedValueManagerBC : ChildEntityManagerBC<UserDefinedValue, UserDefinedValueManagerBC>
    {
        protected override bool Realize(UserDefinedValue entity)
        {
            return true;
        }

        /// <summary>
        /// A new value of the configured field for the owner, holding the field's default (the
        /// system's or the facility's, as the configuration says).
        /// </summary>
        public UserDefinedValue CreateNewUserDefinedValue(ConfigureUserDefinedField configureUserDefinedField, Guid ownerId, Type ownerType)
        {
            return UserDefinedValueBC.CreateUserDefinedValue(configureUserDefinedField, ownerId, ownerType);
        }
    }
}
