using System;

namespace LormeNix.Infrastructure.ChangedNotificationComponent
{
    /// <summary>
    /// Delegate for Object Changed Notification
    /// </summary>
    /// <param name="id">Guid</param>
    public delegate void NotifyObjectChangedEventHandler(Guid id);

    /// <summary>
    /// Delegate for object view notifications, carrying the process id that was passed with the
    /// notice.
    /// </summary>
    public delegate void NotifyObjectViewEventHandler(Guid id, int processId);
}
