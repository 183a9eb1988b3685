using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LormeNix.Foundation.Validation;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessLogic.UserDefinedFields;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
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
    /// The user-defined values of editable gadgets, which the program resolves: a result cell's
    /// value read by its database id, given a new value and stored.
    /// </summary>
    public interface IUserDefinedValueGadgetService
    {
        UserDefinedValue GetUserDefinedValue(long userDefinedValueDbId);

        void SetValue(UserDefinedValue userDefinedValue, object value);

        List<BrokenRule> SaveUserDefinedValue(UserDefinedValue userDefinedValue, HistoryRecord historyRecord);
    }

    public sealed class UserDefinedValueGadgetService : IUserDefinedValueGadgetService
    {
        private static UserDefinedValueManagerBC Manager => ManagerBCMapper.Instance.GetManagerBC<UserDefinedValueManagerBC, UserDefinedValue>();

        /// <summary>
        /// The value with that database id, with its field; null where it is gone.
        /// </summary>
        public UserDefinedValue GetUserDefinedValue(long userDefinedValueDbId)
        {
            return Manager.GetUserDefinedValuesByIds(new[] { userDefinedValueDbId }).FirstOrDefault();
        }

        /// <summary>
        /// Gives the value its new value: a selection list or employee field holds the chosen item's
        /// or employee's id (with its text), every other field the value as text (invariant
        /// culture); null or blank clears it.
        /// </summary>
        public void SetValue(UserDefinedValue userDefinedValue, object value)
        {
            if (userDefinedValue == null)
            {
                throw new ArgumentNullException(nameof(userDefinedValue));
            }

            DataType? dataType = userDefinedValue.UserDefinedField?.DataType;
            if (dataType == DataType.SelectionList || dataType == DataType.Employee)
            {
                Guid? id = value as Guid?;
                if (!id.HasValue && value is string text && Guid.TryParse(text, out Guid parsed))
                {
                    id = parsed;
                }

                userDefinedValue.ValueId = id;
                userDefinedValue.FieldValue = id.HasValue || value is Guid ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
                return;
            }

            userDefinedValue.FieldValue = Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Stores the value with its history record (where one is given).
        /// </summary>
        public List<BrokenRule> SaveUserDefinedValue(UserDefinedValue userDefinedValue, HistoryRecord historyRecord)
        {
            return Manager.UpdateUserDefinedValue(userDefinedValue, historyRecord);
        }
    }
}
