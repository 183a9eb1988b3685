using System;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessLogic.UserDefinedFields;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.UserDefinedFields
{
    /// <summary>
    /// The manager controller of user-defined fields.
    /// </summary>
    public class UserDefinedFieldManagerBC : RootEntityManagerBC<UserDefinedField, UserDefinedFieldManagerBC>
    {
        protected override bool Realize(UserDefinedField entity)
        {
            return true;
        }

        /// <summary>
        /// Stores the field edited for the facility: a new one (no database id yet) is inserted, a
        /// stored one updated; the facility's own configuration of its fields is saved with the
        /// facility.
        /// </summary>
        public List<BrokenRule> AddOrUpdateUserDefinedField(UserDefinedField userDefinedField, Guid facilityId)
        {
            return userDefinedField.DatabaseId.HasValue ? Update(userDefinedField) : Insert(userDefinedField);
        }

        public IEnumerable<CalculationUsageInformation> GetUserDefinedFieldUsageInformation(UserDefinedField userDefinedField)
        {
            return TransactionManager.DefaultInstance.ExecuteCustomFunction<IEnumerable<CalculationUsageInformation>, UserDefinedField>(UserDefinedFieldBC.CustomFunction.GetUserDefinedFieldUsageInformation, userDefinedField);
        }
    }

    /// <summary>
    /// The user-defined values of editable gadgets, which the program resolves.
    /// </summary>
    public interface IUserDefinedValueGadgetService
    {
    }

    public sealed class UserDefinedValueGadgetService : IUserDefinedValueGadgetService
    {
    }
}
