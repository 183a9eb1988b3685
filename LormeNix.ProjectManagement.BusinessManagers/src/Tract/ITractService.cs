using System;
using System.Collections.Generic;
using LormeNix.Management.Projects.EntityFramework.Models.Tract;

namespace LormeNix.ProjectManagement.BusinessManagers.Tract
{
    /// <summary>
    /// A tract project's options, elevations and configured models, as the tract screens of the
    /// projects shell (part 182) read and change them. Changes wait for the unit of work's SaveChanges.
    /// </summary>
    public interface ITractService
    {
        IEnumerable<TractMasterOptionModel> GetMasterOptionModels(long projectId);

        IEnumerable<TractElevationModel> GetTractElevationModels(long projectId);

        IEnumerable<TractElevationModel> GetTractElevationModelsByTransactionId(long transactionId);

        IEnumerable<TractOptionElevationModel> GetTractOptionsByStructureIds(IEnumerable<long> structureIds);

        Guid? GetLinkedModelId(long structureId);

        void AddTractMasterOptionModel(TractMasterOptionModel masterOptionModel);

        void RemoveOption(TractMasterOptionModel masterOptionModel);

        void RemoveOptionElevationModel(TractOptionElevationModel optionElevation);

        void CopyOptionsToQuote(long masterProjectId, long quoteProjectId, IDictionary<long, long> quoteStructureIdsByMasterStructureId);

        /// <summary>The option elevations of one structure (the option model configuration's elevation).</summary>
        IEnumerable<TractOptionElevationModel> GetTractOptionsByStructureIds(long structureId);
    }
}
