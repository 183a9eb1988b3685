using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.WorkAssignments;
using LormeNix.Common.BusinessLogic.WorkAssignments;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.WorkAssignments
{
    /// <summary>
    /// The manager controller of work assignments: read by user, by the object they are about or
    /// by database id, and their notifications.
    /// </summary>
    public class WorkAssignmentManagerBC : RootEntityManagerBC<WorkAssignment, WorkAssignmentManagerBC>, IWorkAssignmentManagerBC
    {
        protected override bool Realize(WorkAssignment entity)
        {
            return true;
        }

        public WorkAssignment GetWorkAssignmentByDatabaseId(long databaseId)
        {
            return TransactionManager.DefaultInstance.ExecuteCustomFunction<WorkAssignment, WorkAssignment>(WorkAssignmentBC.CustomFunction.GetWorkAssignmentById, databaseId);
        }

        /// <summary>
        /// The assignments of a user (also those he created or assigned, where asked), completed
        /// ones of the past days included.
        /// </summary>
        public IList<WorkAssignment> GetWorkAssignmentsByUserId(Guid userId, bool includeCreatedOrFrom, int pastDays)
        {
            return TransactionManager.DefaultInstance.ExecuteCustomFunction<IList<WorkAssignment>, WorkAssignment>(WorkAssignmentBC.CustomFunction.GetWorkAssignmentsByUserId, userId, includeCreatedOrFrom, pastDays);
        }

        public IList<WorkAssignment> GetWorkAssignmentsByBusinessObjectId(long businessObjectDbId, int pastDays, WorkAssignmentAssociatedObjectType associatedObjectType)
        {
            return TransactionManager.DefaultInstance.ExecuteCustomFunction<IList<WorkAssignment>, WorkAssignment>(WorkAssignmentBC.CustomFunction.GetWorkAssignmentsByBusinessObjectId, businessObjectDbId, pastDays, associatedObjectType);
        }

        public IList<WorkAssignment> GetDiscussionWorkAssignmentsByBusinessObjectId(long businessObjectDbId, WorkAssignmentAssociatedObjectType associatedObjectType)
        {
            return TransactionManager.DefaultInstance.ExecuteCustomFunction<IList<WorkAssignment>, WorkAssignment>(WorkAssignmentBC.CustomFunction.GetDiscussionWorkAssignmentsByBusinessObjectId, businessObjectDbId, associatedObjectType);
        }

        /// <summary>
        /// The id and reference information of the object an assignment is about, by its database
        /// id: its id, reference, job number type, job number, parent reference and whether it is
        /// archived.
        /// </summary>
        public Tuple<Guid, string, byte, string, string, bool> GetWorkAssignmentAssociatedObjectIdAndReferenceInfoByDatabaseId(long associatedObjectDbId, WorkAssignmentAssociatedObjectType associatedObjectType)
        {
            return TransactionManager.DefaultInstance.ExecuteCustomFunction<Tuple<Guid, string, byte, string, string, bool>, WorkAssignment>(WorkAssignmentBC.CustomFunction.GetAssociatedObjectIdAndReferenceInfoByDatabaseId, associatedObjectDbId, associatedObjectType);
        }

        public void InsertWorkAssignmentNotifications(long workAssignmentDbId, IEnumerable<Guid> userIds)
        {
            TransactionManager.DefaultInstance.ExecuteCustomFunction(WorkAssignmentBC.CustomFunction.InsertWorkAssignmentNotifications, typeof(WorkAssignment), workAssignmentDbId, userIds);
        }

        public IEnumerable<WorkAssignmentNotification> GetWorkAssignmentNotificationsByUsersId(Guid userId)
        {
            return TransactionManager.DefaultInstance.ExecuteCustomFunction<IEnumerable<WorkAssignmentNotification>, WorkAssignment>(WorkAssignmentBC.CustomFunction.GetWorkAssignmentNotificationsByUsersId, userId);
        }

        public void DeleteManyWorkAssignmentNotifications(IEnumerable<long> workAssignmentDbIds, Guid userId, bool isDiscussion)
        {
            TransactionManager.DefaultInstance.ExecuteCustomFunction(WorkAssignmentBC.CustomFunction.DeleteManyWorkAssignmentNotifications, typeof(WorkAssignment), workAssignmentDbIds, userId, isDiscussion);
        }

        /// <summary>Marks the notifications as seen.</summary>
        public void RealizeWorkAssignmentNotifications(IEnumerable<WorkAssignmentNotification> notifications)
        {
            TransactionManager.DefaultInstance.ExecuteCustomFunction(WorkAssignmentBC.CustomFunction.RealizeWorkAssignmentNotifications, typeof(WorkAssignment), notifications);
        }

        public void DeleteSingleWorkAssignmentNotification(long workAssignmentDbId, Guid userId, bool isDiscussion)
        {
            TransactionManager.DefaultInstance.ExecuteCustomFunction(WorkAssignmentBC.CustomFunction.DeleteSingleWorkAssignmentNotification, typeof(WorkAssignment), workAssignmentDbId, userId, isDiscussion);
        }
    }
}
