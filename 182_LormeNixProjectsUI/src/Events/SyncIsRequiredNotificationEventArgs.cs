/*
 * Immutable payload naming the structure that needs a sync and, optionally, a model.
 */
using System;

namespace LormeNix.Projects.UI.Events
{
    public class SyncIsRequiredNotificationEventArgs : EventArgs
    {
        private readonly Guid _structuresId;

        public SyncIsRequiredNotificationEventArgs(Guid structuresId, Guid? modelId)
        {
            _structuresId = structuresId;
            // ModelId is nullable, so subscribers must allow for a notification that names no
            // model.
            ModelId = modelId;
        }

        public Guid StructuresId
        {
            get { return _structuresId; }
        }

        public Guid? ModelId { get; }
    }
}
