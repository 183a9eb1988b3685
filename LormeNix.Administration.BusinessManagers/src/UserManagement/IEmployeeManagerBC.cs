using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Common.BusinessEntities.WorkAssignments;

namespace LormeNix.Administration.BusinessManagers.UserManagement
{
    /// <summary>
    /// The employees' manager, as the notification service (part 150) is handed it: a user's audit
    /// and work assignment notifications.
    /// </summary>
    public interface IEmployeeManagerBC
    {
        void GetNotificationIdsByUserId(Guid userId, out IEnumerable<Guid> auditNotificationIds, out IEnumerable<long> workAssignmentNotificationIds);

        /// <summary>
        /// The user's notifications, less those whose ids are given as already seen.
        /// </summary>
        void GetNotificationsByUserId(Guid userId, IEnumerable<Guid> seenAuditNotificationIds, IEnumerable<long> seenWorkAssignmentNotificationIds, out IEnumerable<AuditNotification> auditNotifications, out IEnumerable<WorkAssignmentNotification> workAssignmentNotifications);

        void DeleteSingleAuditNotification(Guid auditHistoryRecordsId, Guid userId);

        /// <summary>
        /// Every employee.
        /// </summary>
        IEnumerable<Employee> GetAllEmployees();

        /// <summary>
        /// The employee with its dependent entities.
        /// </summary>
        Employee GetFullyRealizedEmployee(Guid employeeId);

        /// <summary>
        /// The employee of a user; null where he has none.
        /// </summary>
        Employee GetEmployeeByUserId(Guid userId);

        /// <summary>
        /// The user ids of the employees that have a login, keyed by employee id.
        /// </summary>
        Dictionary<Guid, Guid> GetUserIdsFromEmployees();

        Employee Get(Guid id = default(Guid), long? databaseId = null);

        /// <summary>
        /// The entity of this id (and database id); with <paramref name="safe"/>, null where it can't be read
        /// instead of an error (the manager controller's safe read).
        /// </summary>
        Employee Get(Guid id, long? databaseId, bool safe);
    }
}
