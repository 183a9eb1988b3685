/*
 * Prism event whose arguments carry one entity's Guid, database number and entity name, exposed as
 * read-only properties.
 */
using System;
using Prism.Events;

namespace LormeNix.Management.Common.UI.Ribbons.Actions.Events
{
    public sealed class OpenReviewMaterialsEvent : PubSubEvent<OpenReviewMaterialsEventArgs>
    {
    }

    public sealed class OpenReviewMaterialsEventArgs : EventArgs
    {
        private Guid _contextObjectGuidId;
        private long _contextObjectDbId;
        private string _entityName;

        /// <summary>
        /// The fields are set only here, so a published instance keeps the values it was built
        /// with.
        /// </summary>
        public OpenReviewMaterialsEventArgs(Guid contextObjectGuidId, long contextObjectDbId, string entityName)
        {
            _contextObjectGuidId = contextObjectGuidId;
            _contextObjectDbId = contextObjectDbId;
            _entityName = entityName;
        }

        public Guid ContextObjectGuidId => _contextObjectGuidId;
        public long ContextObjectDbId => _contextObjectDbId;
        public string EntityName => _entityName;
    }
}
