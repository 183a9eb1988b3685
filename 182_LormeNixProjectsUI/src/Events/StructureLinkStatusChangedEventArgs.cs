/*
 * Immutable payload holding only the id of the structure whose link status changed; the status
 * itself is not carried.
 */
using System;

namespace LormeNix.Projects.UI.Events
{
    public class StructureLinkStatusChangedEventArgs : EventArgs
    {
        private readonly Guid _structureId;

        public StructureLinkStatusChangedEventArgs(Guid structureId)
        {
            _structureId = structureId;
        }

        public Guid StructureId
        {
            get { return _structureId; }
        }

    }
}
