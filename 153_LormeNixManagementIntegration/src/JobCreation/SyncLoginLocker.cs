/*
 * Logs on to the system at most once across threads by checking and logging on inside a shared
 * static lock.
 */
using System;

using LormeNix.Infrastructure.LogonComponent;

namespace LormeNix.Management.Integration.JobCreation
{
    /// <summary>
    /// SyncLoginLocker: This class is used for blocking login of same user.
    /// </summary>
    public class SyncLoginLocker : ISyncLoginLocker
    {
        private static readonly object _syncLogin = new object();

        public SyncLoginLocker()
        {
        }

        public bool Login()
        {
            lock (_syncLogin)
            {
                if (LogonAPI.Instance.CurrentlyLoggedInUserId == Guid.Empty)
                {
                    LogonAPI.Instance.LogonToSystem();
                }
            }

            // Read after the lock is released; true means a user id is set, whether by this call
            // or an earlier one.
            return LogonAPI.Instance.CurrentlyLoggedInUserId != Guid.Empty;
        }
    }
}
