/*
 * Defines option sets for schedule notifications, defrag scope and trigger recurrence.
 */
using System;

namespace LormeNix.DataManager.Scheduling
{
    /// <summary>
    /// OnFailure and OnSuccess combine to 3, holding both triggers.
    /// </summary>
    [Flags]
    public enum NotificationTrigger
    {
        None = 0,
        OnFailure = 1,
        OnSuccess = 2,
    }

    public enum DefragTypes
    {
        Full = 0,
        SyncManagerOnly = 1,
    }

    public enum ScheduleTriggerTypes
    {
        Invalid = 0,
        SingleOccurance = 1,
        Daily = 2,
        Weekly = 3,
        Monthly = 4,
        MonthlyDOW = 5
    }
}
