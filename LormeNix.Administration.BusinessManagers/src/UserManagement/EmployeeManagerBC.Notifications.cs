using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.DataAccess.UserManagement;
using LormeNix.Common.BusinessEntities.WorkAssignments;
using LormeNix.Common.BusinessLogic.WorkAssignments;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.UserManagement
{
    /// <summary>
    /// A user's notifications: the audit records sent to his employee and the work assignments
    /// sent to him.
    /// </summary>
    public partial class EmployeeManagerBC : IEmployeeManagerBC
    {
        public void GetNotificationIdsByUserId(Guid userId, out IEnumerable<Guid> auditNotificationIds, out IEnumerable<long> workAssignmentNotificationIds)
        {
            GetNotificationsByUserId(userId, Enumerable.Empty<Guid>(), Enumerable.Empty<long>(), out IEnumerable<AuditNotification> auditNotifications, out IEnumerable<WorkAssignmentNotification> workAssignmentNotifications);
            auditNotificationIds = auditNotifications.Select(notification => notification.AuditHistoryRecordsId).ToList();
            workAssignmentNotificationIds = workAssignmentNotifications.Select(notification => notification.WorkAssignment_Id).ToList();
        }

        public void GetNotificationsByUserId(Guid userId, IEnumerable<Guid> seenAuditNotificationIds, IEnumerable<long> seenWorkAssignmentNotificationIds,
            out IEnumerable<AuditNotification> auditNotifications, out IEnumerable<WorkAssignmentNotification> workAssignmentNotifications)
        {
            var seenAudits = new HashSet<Guid>(seenAuditNotificationIds ?? Enumerable.Empty<Guid>());
            var seenWorkAssignments = new HashSet<long>(seenWorkAssignmentNotificationIds ?? Enumerable.Empty<long>());
            Employee employee = GetEmployeeByUserId(userId);
            auditNotifications = employee == null
                ? new List<AuditNotification>()
                : ((EmployeeDAC)DAC).GetUserAuditHistoryRecordsByEmployeesId(employee.Id).Where(notification => !seenAudits.Contains(notification.AuditHistoryRecordsId)).ToList();
            workAssignmentNotifications = (TransactionManager.DefaultInstance.ExecuteCustomFunction<IEnumerable<WorkAssignmentNotification>, WorkAssignment>(
                    WorkAssignmentBC.CustomFunction.GetWorkAssignmentNotificationsByUsersId, userId) ?? Enumerable.Empty<WorkAssignmentNotification>())
                .Where(notification => !seenWorkAssignments.Contains(notification.WorkAssignment_Id)).ToList();
        }

        public void DeleteSingleAuditNotification(Guid auditHistoryRecordsId, Guid userId)
        {
            ((EmployeeDAC)DAC).DeleteSingleAuditNotification(auditHistoryRecordsId, userId);
        }

        /// <summary>The audit records sent to an employee.</summary>
        public IEnumerable<AuditNotification> GetUserAuditHistoryRecordsByEmployeesId(Guid employeesId)
        {
            return ((EmployeeDAC)DAC).GetUserAuditHistoryRecordsByEmployeesId(employeesId);
        }

        public void DeleteManyAuditNotifications(IEnumerable<Guid> auditHistoryRecordIds, Guid userId)
        {
            ((EmployeeDAC)DAC).DeleteManyAuditNotifications(auditHistoryRecordIds, userId);
        }

        /// <summary>Marks the notifications as seen and fills in their history records.</summary>
        public void RealizeAuditNotifications(IEnumerable<AuditNotification> auditNotifications)
        {
            ((EmployeeDAC)DAC).RealizeAuditNotifications(auditNotifications);
        }

        /// <summary>The id of the object an audited change is about, by its database id and type.</summary>
        public Guid? GetAuditNotificationAssociatedObjectIdByDatabaseId(long databaseId, BusinessObjectType ownerType)
        {
            return ((EmployeeDAC)DAC).GetAuditNotificationAssociatedObjectIdByDatabaseId(databaseId, ownerType);
        }
    }
}
