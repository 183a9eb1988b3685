using LormeNix.EntityTypes;
using LormeNix.ModeledTruss;
using System;
using System.Collections.Generic;

namespace LormeNix.WallDesignEngine
{
    // This interface provides access to the details of the engine that are
    // not exposed by the plugin interface. Technically, anything else the engine does can be pulled off using this interface.
    public interface IWallDesignEngineEx : IWallDesignEngine
    {
        /// <summary>
        /// Caching is switched on and cleared per job.
        /// </summary>
        bool IsDataCacheEnabled { get; }

        void EnableDataCaching(Guid jobID, bool enable);

        /// <summary>
        /// Takes the IDs of entities that changed within the job.
        /// </summary>
        void ClearDataCache(Guid jobID, List<Guid> changedEntitiesList);

        /// <summary>
        /// Called when a job closes, so the engine can handle that job's state.
        /// </summary>
        void OnJobClose(Guid jobID);
    }
}
