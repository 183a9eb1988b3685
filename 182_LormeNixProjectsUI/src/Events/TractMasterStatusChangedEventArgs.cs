/*
 * Immutable payload holding only the id of the structure whose tract master status changed; the
 * status itself is not carried.
 */
using System;

namespace LormeNix.Projects.UI.Events
{
    public class TractMasterStatusChangedEventArgs : EventArgs
    {
        private readonly Guid _structureId;

        public TractMasterStatusChangedEventArgs(Guid structureId)
        {
            _structureId = structureId;
        }

        public Guid StructureId
        {
            get { return _structureId; }
        }

    }
}
