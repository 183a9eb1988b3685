using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.DataAccess.UserDefinedFields;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.UserDefinedFields
{
    /// <summary>
    /// The members the management integration (part 153) calls: an owner's values read by its
    /// database id, and a value stored with its history record.
    /// </summary>
    public partial class UserDefinedValueManagerBC : IUserDefinedValueManagerBC
    {
        /// <summary>
        /// The values the owner holds, read through the values' data access controller (the
        /// Get_UserDefinedValuesByOwner procedure); each value without its field gets it from the
        /// field manager, since the callers match the values by field.
        /// </summary>
        public IEnumerable<UserDefinedValue> GetUserDefinedValuesByOwner(long ownerDbId, UserDefinedValueOwnerType ownerType)
        {
            var dac = DAC as UserDefinedValueDAC;
            if (dac == null)
            {
                throw new InvalidOperationException("No data access controller of user-defined values is registered.");
            }

            return WithFields(dac.GetUserDefinedValuesByOwner(ownerDbId, ownerType).ToList());
        }

        /// <summary>
        /// The values with those database ids (the Get_UserDefinedValuesByIds procedure), each
        /// with its field.
        /// </summary>
        public IEnumerable<UserDefinedValue> GetUserDefinedValuesByIds(IEnumerable<long> userDefinedValueIds)
        {
            var dac = DAC as UserDefinedValueDAC;
            if (dac == null)
            {
                throw new InvalidOperationException("No data access controller of user-defined values is registered.");
            }

            long[] ids = (userDefinedValueIds ?? Enumerable.Empty<long>()).Distinct().ToArray();
            if (ids.Length == 0)
            {
                return new List<UserDefinedValue>();
            }

            return WithFields(dac.GetUserDefinedValuesByIds(ids).ToList());
        }

        private static List<UserDefinedValue> WithFields(List<UserDefinedValue> values)
        {
            var fieldManager = ManagerBCMapper.Instance.GetManagerBC<UserDefinedFieldManagerBC, UserDefinedField>();
            foreach (UserDefinedValue value in values.Where(v => v.UserDefinedField == null && v.UserDefinedFieldId != Guid.Empty))
            {
                value.UserDefinedField = fieldManager.Get(value.UserDefinedFieldId);
            }

            return values;
        }

        /// <summary>
        /// Stores the value's changes against its cached copy, with the history record (where one
        /// is given) added in the same save, as the root managers store an entity with its records.
        /// </summary>
        public List<BrokenRule> UpdateUserDefinedValue(UserDefinedValue userDefinedValue, HistoryRecord historyRecord)
        {
            if (userDefinedValue == null)
            {
                throw new ArgumentNullException(nameof(userDefinedValue));
            }

            BaseEntity original = Cache.GetEntity(userDefinedValue.GetType(), userDefinedValue.Id);
            ChangedEntity[] valueChanges = ManagerBCHelper.GetChanges(original, userDefinedValue, Cache);
            ChangedEntity[] recordChanges = historyRecord == null
                ? new ChangedEntity[0]
                : new[] { new ChangedEntity(historyRecord, ChangedStatus.Added) };
            ChangedEntity[] changes = ManagerBCHelper.MergeChangedEntities(valueChanges, recordChanges);
            return UpdateChangesInternal(changes, autoSort: true);
        }

        /// <summary>
        /// The owner's value of that field; null where the owner holds none (the scheduled events'
        /// clear action of part 153).
        /// </summary>
        public UserDefinedValue GetUserDefinedValueByOwnerAndUserDefinedFieldId(long ownerDbId, UserDefinedValueOwnerType ownerType, Guid userDefinedFieldId)
        {
            return GetUserDefinedValuesByOwner(ownerDbId, ownerType).FirstOrDefault(value => value.UserDefinedFieldId == userDefinedFieldId);
        }

        /// <summary>Stores the value's changes with no history record.</summary>
        public List<BrokenRule> UpdateUserDefinedValue(UserDefinedValue userDefinedValue)
        {
            return UpdateUserDefinedValue(userDefinedValue, null);
        }
    }
}
