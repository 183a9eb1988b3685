using System;

namespace Daldaren.Shared
{
    public static partial class EntityTypingUtility
    {
        /// <summary>The sub-group of the group that holds the entity type (or is it); Guid.Empty when none has it.</summary>
        public static Guid FindSubGroupID(this Guid groupID, Guid entityTypeID)
        {
            string subGroupName;
            return FindSubGroupID(groupID, entityTypeID, out subGroupName);
        }
    }
}
