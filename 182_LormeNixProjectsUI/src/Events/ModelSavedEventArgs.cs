/*
 * Immutable payload for a saved model: its id and the ids of structures left out of smart sync.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Projects.UI.Events
{
    public class ModelSavedEventArgs : EventArgs
    {
        private readonly Guid _modelId;
        private readonly IEnumerable<long> _smartSyncExcludedStructureIds;

        public ModelSavedEventArgs(Guid modelId, IEnumerable<long> smartSyncExcludedStructureIds)
        {
            _modelId = modelId;
            // A null list becomes an empty sequence, so subscribers can enumerate
            // SmartSyncExcludedStructureIds without checking for null.
            _smartSyncExcludedStructureIds = smartSyncExcludedStructureIds ?? Enumerable.Empty<long>();
        }

        public Guid ModelId
        {
            get { return _modelId; }
        }

        public IEnumerable<long> SmartSyncExcludedStructureIds
        {
            get { return _smartSyncExcludedStructureIds; }
        }
    }
}
