/*
 * Carries a saved model's ID and save time, plus the structure IDs that are listed as excluded
 * from SmartSync.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.ManagementApp.Interfaces.Model
{
    public interface IModelSavedMessage
    {
        Guid ModelId { get; }
        DateTime ModelSavedTime { get; }
        IEnumerable<long> SmartSyncExcludedStructureIds { get; }
    }
}
