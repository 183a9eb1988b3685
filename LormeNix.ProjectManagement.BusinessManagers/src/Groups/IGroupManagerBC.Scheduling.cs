using System;
using LormeNix.ProjectManagement.BusinessEntities.Groups;

namespace LormeNix.ProjectManagement.BusinessManagers.Groups
{
    /// <summary>
    /// The group manager members that the scheduling screens (part 183) call through the
    /// interface.
    /// </summary>
    public partial interface IGroupManagerBC
    {
        /// <summary>
        /// The group with this id (or, where no id is given, this database id); a safe read is made
        /// under the entity cache's lock.
        /// </summary>
        Group Get(Guid id, long? databaseId, bool safe);
    }
}
