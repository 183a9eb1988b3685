/*
 * Reports model changes as change tokens, by level and outside levels, along with package map and
 * package type changes. It also carries the sync filter lists it extends.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Integration.FramingModel
{
    public interface IModelChangeInfoAccessor : IModelSyncFilters
    {
        Dictionary<string, IEnumerable<IModelItemChangeToken>> GetLevelChanges();
        /// <summary>
        /// This overload narrows the result to the level named by levelName.
        /// </summary>
        IEnumerable<IModelItemChangeToken> GetLevelChanges(string levelName);
        IEnumerable<IModelItemChangeToken> GetNonLevelChanges();
        Dictionary<Guid, IEnumerable<string>> GetPackageMapChanges();
        IEnumerable<Guid> GetPackageTypeChanges();
    }
}
