/*
 * Declares a disposable notification service that is started for a user with a refresh interval
 * and later stopped, marks or removes notifications by id, and handles incoming audit and work
 * assignment notifications.
 */
namespace LormeNix.Management.Common.UI.Services
{
	using System;
	using System.Collections.Generic;

	using LormeNix.Administration.BusinessEntities.UserManagement;
	using LormeNix.Common.BusinessEntities.WorkAssignments;

	public interface INotificationService : IDisposable
	{
		/// <summary>
		/// Audit notifications are keyed by Guid, while work assignment and discussion
		/// notifications are keyed by long.
		/// </summary>
		void MarkNotificationsAsSeen(IEnumerable<Guid> auditNotificationIds, IEnumerable<long> workAssignmentNotificationIds, IEnumerable<long> discussionNotificationIds);

		void RemoveNotifications(IEnumerable<Guid> auditNotificationIds, IEnumerable<long> workAssignmentNotificationIds, IEnumerable<long> discussionNotificationIds);

		void Start(Guid userId, TimeSpan refreshRate);

		void Stop();

		void HandleAuditNotification(AuditNotification auditNotification);
		void HandleWorkAssignmentNotification(WorkAssignmentNotification notification);
	}
}
