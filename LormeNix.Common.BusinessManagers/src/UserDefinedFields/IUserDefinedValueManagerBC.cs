using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;

namespace LormeNix.Common.BusinessManagers.UserDefinedFields
{
    /// <summary>
    /// The user-defined values' manager, as the management integration's setters and checks
    /// (part 153) are handed it.
    /// </summary>
    public interface IUserDefinedValueManagerBC
    {
        /// <summary>
        /// The values the owner (by its database id and kind) holds, each with its field.
        /// </summary>
        IEnumerable<UserDefinedValue> GetUserDefinedValuesByOwner(long ownerDbId, UserDefinedValueOwnerType ownerType);

        /// <summary>
        /// Stores the value's changes with the history record of the change.
        /// </summary>
        List<BrokenRule> UpdateUserDefinedValue(UserDefinedValue userDefinedValue, HistoryRecord historyRecord);
    }
}
