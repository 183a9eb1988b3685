using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Integration.FramingModel;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The structure reads of the management model API (part 153): a structure's engineering job file
    /// by its id, and the structures of a saved model that its changes do not reach.
    /// </summary>
    public partial class StructureManagerBC
    {
        /// <summary>
        /// The engineering job file of the structure with this id; null when no such structure is
        /// stored or it has no job file.
        /// </summary>
        public DirectoryPath GetEngineeringJobFilePath(Guid structureId)
        {
            Structure structure = Get(structureId, false);
            string path = structure != null ? GetEngineeringJobFilePath(structure) : null;
            return string.IsNullOrEmpty(path) ? null : new DirectoryPath(path);
        }

        /// <summary>
        /// The database ids of the model's structures that the saved changes leave alone, so that no
        /// smart sync runs for them: a structure that takes only part of the model (a level or release
        /// group filter, or a packages filter) when no change outside the levels was made and none of
        /// the changed levels or packages is named in its filters. A structure that takes the whole
        /// model is never excluded, nor is any when the changes are not known.
        /// </summary>
        public IEnumerable<long> GetSmartSyncExcludedList(Guid modelId, IModelChangeInfoAccessor changedInfo = null)
        {
            var excluded = new List<long>();
            if (changedInfo == null)
            {
                return excluded;
            }

            if (changedInfo.GetNonLevelChanges()?.Any() ?? false)
            {
                return excluded;
            }

            List<string> changedLevels = (changedInfo.GetLevelChanges() ?? new Dictionary<string, IEnumerable<IModelItemChangeToken>>())
                .Where(pair => pair.Value != null && pair.Value.Any())
                .Select(pair => pair.Key)
                .ToList();
            List<string> changedPackages = (changedInfo.GetPackageMapChanges() ?? new Dictionary<Guid, IEnumerable<string>>())
                .Where(pair => pair.Value != null)
                .SelectMany(pair => pair.Value)
                .ToList();
            bool packageTypesChanged = changedInfo.GetPackageTypeChanges()?.Any() ?? false;

            var ids = (IEnumerable<(Guid structureId, long structureDbId)>)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                StructureBC.CustomFunction.GetStructureIdsByModelId, typeof(Structure), modelId);
            foreach (var id in ids ?? Enumerable.Empty<(Guid structureId, long structureDbId)>())
            {
                Structure structure = Get(id.structureId, false);
                if (structure == null)
                {
                    continue;
                }

                string levelFilter = structure.ReleaseGroupLevelFilterXML;
                string packagesFilter = structure.PackagesFilterXML;
                if (string.IsNullOrEmpty(levelFilter) && string.IsNullOrEmpty(packagesFilter))
                {
                    continue;
                }

                bool levelReached = string.IsNullOrEmpty(levelFilter)
                    ? changedLevels.Count > 0
                    : changedLevels.Any(level => !string.IsNullOrEmpty(level) && levelFilter.Contains(level));
                bool packageReached = packageTypesChanged || (string.IsNullOrEmpty(packagesFilter)
                    ? changedPackages.Count > 0
                    : changedPackages.Any(package => !string.IsNullOrEmpty(package) && packagesFilter.Contains(package)));
                if (!levelReached && !packageReached)
                {
                    excluded.Add(id.structureDbId);
                }
            }

            return excluded;
        }
    }
}
