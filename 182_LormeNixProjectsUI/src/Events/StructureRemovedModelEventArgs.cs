/*
 * Payload for a model removed from a structure: the structure id goes to the base class and the
 * model id is kept here, both read-only.
 */
using System;

namespace LormeNix.Projects.UI.Events
{
    public sealed class StructureRemovedModelEventArgs : StructureModelOperationBaseEventArgs
    {
        private readonly Guid _modelId;

        public StructureRemovedModelEventArgs(Guid structureId, Guid modelId) : base(structureId)
        {
            _modelId = modelId;
        }

        public Guid ModelId
        {
            get { return _modelId; }
        }
    }
}
