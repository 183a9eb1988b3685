/*
 * WorkAssignmentNotification ties a user id to a work assignment's database id, and both are fixed
 * at construction. The WorkAssignment object starts null and is attached later through its setter,
 * which raises change notification. No check ties that object's database id to WorkAssignment_Id.
 */
using System;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Common.BusinessEntities.WorkAssignments
{
    [Serializable]
    public sealed class WorkAssignmentNotification : ObservableObject
    {
        public WorkAssignmentNotification(Guid usersId, long workAssignment_Id)
        {
            _workAssignment_Id = workAssignment_Id;
            _usersId = usersId;
        }

        public WorkAssignment WorkAssignment
        {
            get { return _workAssignment; }
            set
            {
                Set(ref _workAssignment, value, "WorkAssignment");
            }
        }

        public long WorkAssignment_Id
        {
            get { return _workAssignment_Id; }
        }

        public Guid UsersId
        {
            get { return _usersId; }
        }

        private readonly long _workAssignment_Id;
        private readonly Guid _usersId;

        private WorkAssignment _workAssignment;
    }
}
