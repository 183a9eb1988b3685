/*
 * Immutable payload holding only the id of the model whose availability changed; it carries no
 * availability value.
 */
using System;

namespace LormeNix.Projects.UI.Events
{
    public sealed class ModelAvailabilityChangedEventArgs : EventArgs
    {
        private readonly Guid _modelId;

        public ModelAvailabilityChangedEventArgs(Guid modelId)
        {
            _modelId = modelId;
        }

        public Guid ModelId
        {
            get { return _modelId; }
        }
    }
}
