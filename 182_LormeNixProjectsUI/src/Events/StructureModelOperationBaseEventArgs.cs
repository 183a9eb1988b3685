/*
 * Abstract base giving each structure-model payload a read-only StructureId fixed at construction,
 * to which subclasses add their own data.
 */
using System;

namespace LormeNix.Projects.UI.Events
{
    public abstract class StructureModelOperationBaseEventArgs : EventArgs
    {
        private readonly Guid _structureId;

        public StructureModelOperationBaseEventArgs(Guid structureId)
        {
            _structureId = structureId;
        }

        public Guid StructureId
        {
            get { return _structureId; }
        }
    }
}
