/*
 * Prism event and payload for an archive or restore request: the Guid and database-number pairs,
 * the entity name, and whether the request is an archive.
 */
using System.Collections.Generic;
using Prism.Events;
using System;

namespace LormeNix.Management.Common.UI.Ribbons.Actions.Events
{
    public sealed class ArchiveRestoreJobsEvent : PubSubEvent<ArchiveRestoreJobsEventArgs>
    {
    }

    public sealed class ArchiveRestoreJobsEventArgs : EventArgs
    {
        /// <summary>
        /// The sequence reference is stored as given. ActionsTabViewModel passes a list holding one
        /// pair per context when archiving, or a single pair when restoring.
        /// </summary>
        private readonly IEnumerable<KeyValuePair<Guid, long>> _contextIds ;
        private readonly string _entityName;
        private readonly bool _isArchiving;

        public ArchiveRestoreJobsEventArgs(IEnumerable<KeyValuePair<Guid, long>> contextIds, string entityName, bool isArchiving)
        {
            _contextIds = contextIds;
            _entityName = entityName;
            _isArchiving = isArchiving;
        }

        public bool IsArchiving => _isArchiving;
        public IEnumerable<KeyValuePair<Guid, long>> ContextIds => _contextIds;
        public string EntityName => _entityName;
    }
}
