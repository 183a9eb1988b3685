/*
 * Immutable payload naming an entity by id and name, with three separate flags saying whether it
 * was archived, purged or restored.
 */
using System;
using LormeNix.Foundation.UI.Events;

namespace LormeNix.Projects.UI.Events
{
    public sealed class EntityArchivedPurgedOrRestoredEventArgs : EventArgs
    {
        private readonly string _entityName;
        private readonly Guid _entityId;
        private readonly bool _isArchived;
        private readonly bool _isPurged;
        private readonly bool _isRestored;

        /// <summary>
        /// The id comes before the name and the flags follow in archived, purged, restored order;
        /// nothing requires exactly one flag to be true, so any combination, including none, is
        /// accepted.
        /// </summary>
        public EntityArchivedPurgedOrRestoredEventArgs(Guid entityId, string entityName, bool isArchived, bool isPurged, bool isRestored)
        {
            _entityId = entityId;
            _entityName = entityName;
            _isArchived = isArchived;
            _isPurged = isPurged;
            _isRestored = isRestored;
        }

        public bool IsArchived
        {
            get { return _isArchived; }
        }

        public bool IsPurged
        {
            get { return _isPurged; }
        }

        public bool IsRestored
        {
            get { return _isRestored; }
        }

        public Guid EntityId
        {
            get { return _entityId; }
        }

        public string EntityName
        {
            get { return _entityName; }
        }
    }
}
