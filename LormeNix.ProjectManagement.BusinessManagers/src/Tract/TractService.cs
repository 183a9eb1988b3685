using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Management.Projects.EntityFramework.DataAccess.Tract;
using LormeNix.Management.Projects.EntityFramework.Models.Tract;

namespace LormeNix.ProjectManagement.BusinessManagers.Tract
{
    /// <summary>
    /// The tract options through the repository of the unit of work it is given; the screens that
    /// are resolved with it share that unit of work and save it.
    /// </summary>
    public class TractService : ITractService
    {
        private readonly ITractUnitOfWork _unitOfWork;

        public TractService(ITractUnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork ?? throw new ArgumentNullException(nameof(unitOfWork));
        }

        private ITractRepository Repository => _unitOfWork.TractRepository;

        public IEnumerable<TractMasterOptionModel> GetMasterOptionModels(long projectId) => Repository.GetMasterOptionModels(projectId);

        public IEnumerable<TractElevationModel> GetTractElevationModels(long projectId) => Repository.GetTractElevationModels(projectId);

        public IEnumerable<TractElevationModel> GetTractElevationModelsByTransactionId(long transactionId) => Repository.GetTractElevationModelsByTransactionId(transactionId);

        public IEnumerable<TractOptionElevationModel> GetTractOptionsByStructureIds(IEnumerable<long> structureIds) => Repository.GetTractOptionsByStructureIds(structureIds);

        public Guid? GetLinkedModelId(long structureId) => Repository.GetLinkedModelId(structureId);

        public void AddTractMasterOptionModel(TractMasterOptionModel masterOptionModel) => Repository.AddTractMasterOptionModel(masterOptionModel);

        public void RemoveOption(TractMasterOptionModel masterOptionModel) => Repository.RemoveTractOptionModel(masterOptionModel);

        public void RemoveOptionElevationModel(TractOptionElevationModel optionElevation) => Repository.RemoveTractOptionElevation(optionElevation);

        /// <summary>
        /// Copies the master project's option trees to the quote project. Each option keeps its
        /// name, code and price; its links to master structures that the quote copied become links
        /// to those copies, with their prices, and links to other structures are left behind.
        /// </summary>
        public void CopyOptionsToQuote(long masterProjectId, long quoteProjectId, IDictionary<long, long> quoteStructureIdsByMasterStructureId)
        {
            var rootOptions = Repository.GetTractOptionsByProjectsId(masterProjectId).Where(x => x.ParentOptionId == null).ToArray();
            Repository.AddTractOptions(rootOptions.Select(x => CopyOption(x, quoteProjectId, quoteStructureIdsByMasterStructureId)).ToArray());
        }

        private static TractOptionModel CopyOption(TractOptionModel option, long quoteProjectId, IDictionary<long, long> quoteStructureIdsByMasterStructureId)
        {
            var copy = new TractOptionModel
            {
                ProjectsId = quoteProjectId,
                Name = option.Name,
                Code = option.Code,
                Price = option.Price,
            };

            foreach (var subOption in option.SubOptions)
                copy.SubOptions.Add(CopyOption(subOption, quoteProjectId, quoteStructureIdsByMasterStructureId));

            foreach (var link in option.TractElevationOptions ?? Enumerable.Empty<TractOptionElevationModel>())
            {
                if (quoteStructureIdsByMasterStructureId.TryGetValue(link.StructuresId, out var quoteStructureId))
                    copy.TractElevationOptions.Add(new TractOptionElevationModel { StructuresId = quoteStructureId, Price = link.Price });
            }

            return copy;
        }

        public IEnumerable<TractOptionElevationModel> GetTractOptionsByStructureIds(long structureId) => GetTractOptionsByStructureIds(new[] { structureId });
    }
}
