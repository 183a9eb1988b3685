/*
 * Declares a Prism pub-sub event and its payload. The payload holds Guid/long pairs, an entity
 * name and a flag that is true for archive and false for restore. All three values are set once in
 * the constructor and exposed read-only.
 */
using System;
using System.Collections.Generic;
using Prism.Events;

namespace LormeNix.Management.Common.UI.Ribbons.Actions
{
    public sealed class ArchiveRestoreJobsEvent : PubSubEvent<ArchiveRestoreJobsEventArgs>
    {
    }

    public sealed class ArchiveRestoreJobsEventArgs : EventArgs
    {
        private readonly string _entityName;
        private readonly IEnumerable<KeyValuePair<Guid, long>> _contextIds;
        private readonly bool _isArchiving;

        public ArchiveRestoreJobsEventArgs(IEnumerable<KeyValuePair<Guid, long>> contextIds, string entityName, bool isArchiving)
        {
            // The sequence is kept by reference, not copied, so every reader sees a lazy or
            // later-changed source.
            _contextIds = contextIds;
            _entityName = entityName;
            _isArchiving = isArchiving;
        }

        public bool IsArchiving => _isArchiving;

        public IEnumerable<KeyValuePair<Guid, long>> ContextIds => _contextIds;

        public string EntityName => _entityName;
    }
}
