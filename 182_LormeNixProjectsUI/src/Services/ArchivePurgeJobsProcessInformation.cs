/*
 * Holds mutable state for an archive or purge run: two flags and the list of transactions to
 * process. The list instance is created once and never replaced. Callers fill and clear it in
 * place through the getter.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Projects.UI.Services
{
    public sealed class ArchivePurgeJobsProcessInformation
    {
        private bool _isArchiving = false;
        private bool _isPurging = false;
        private readonly List<KeyValuePair<Guid, long>> _transactionIdsToProcess = new List<KeyValuePair<Guid, long>>();   //key=uid, value=dbid

        public bool IsArchiving
        {
            get
            {
                return _isArchiving;
            }
            set
            {
                _isArchiving = value;
            }
        }

        public bool IsPurging
        {
            get
            {
                return _isPurging;
            }
            set
            {
                _isPurging = value;
            }
        }

        /// <summary>
        /// Only a getter exists, so the same list object is shared by every caller. Adding to or
        /// removing from it changes the state seen everywhere.
        /// </summary>
        public List<KeyValuePair<Guid, long>> TransactionIdsToProcess
        {
            get
            {
                return _transactionIdsToProcess;
            }
        }
    }
}
