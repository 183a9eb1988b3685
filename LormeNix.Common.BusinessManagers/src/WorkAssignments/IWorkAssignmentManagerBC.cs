using System;

namespace LormeNix.Common.BusinessManagers.WorkAssignments
{
    /// <summary>
    /// The work assignments' manager, as the notification service (part 150) is handed it.
    /// </summary>
    public interface IWorkAssignmentManagerBC
    {
        void DeleteSingleWorkAssignmentNotification(long workAssignmentDbId, Guid userId, bool isDiscussion);
    }
}
