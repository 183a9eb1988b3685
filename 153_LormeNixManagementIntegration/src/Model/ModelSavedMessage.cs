/*
 * Serializable, read-only payload that carries a saved model's id, its saved time and the
 * structure database ids excluded from smart sync; ManagementModelAPI sends it asynchronously to
 * other processes.
 */
using LormeNix.ManagementApp.Interfaces.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Management.Integration.Model
{
    [Serializable]
    public class ModelSavedMessage : IModelSavedMessage
    {
        private Guid _modelId;
        private DateTime _modelSavedTime;
        private readonly IEnumerable<long> _smartSyncExcludedStructureIds;

        public ModelSavedMessage(Guid modelId, DateTime modelSavedTime, IEnumerable<long> smartSyncExcludedStructureIds)
        {
            _modelId = modelId;
            _modelSavedTime = modelSavedTime;
            // A null list becomes an empty sequence, so SmartSyncExcludedStructureIds can always
            // be enumerated without a null check.
            _smartSyncExcludedStructureIds = smartSyncExcludedStructureIds ?? Enumerable.Empty<long>();
        }

        public Guid ModelId
        {
            get { return this._modelId; }
        }

        public DateTime ModelSavedTime
        {
            get { return this._modelSavedTime; }
        }

        public IEnumerable<long> SmartSyncExcludedStructureIds
        {
            get { return this._smartSyncExcludedStructureIds; }
        }
    }
}
