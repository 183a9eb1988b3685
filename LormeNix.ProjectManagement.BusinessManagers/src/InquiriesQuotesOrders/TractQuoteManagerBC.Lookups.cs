using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The tract quote manager's members the projects screens (part 182) call: a project's tract
    /// quotes (cached ones kept), the quote project of a tract master, the plans of a project's
    /// structures and the links between tract structures, each handed on to the tract quote DAC
    /// (117) and its stored procedures.
    /// </summary>
    public partial class TractQuoteManagerBC
    {
        private TractQuoteDAC TractQuoteDAC => (TractQuoteDAC)DAC;

        /// <summary>The tract quotes of the project (by its database id).</summary>
        public IEnumerable<TractQuote> GetTractQuotesByProject(long projectDbId)
        {
            return GetAllItems(typeof(Project), Guid.Empty, projectDbId).Cast<TractQuote>().ToList();
        }

        /// <summary>Drops the tract quote from the cache, so that the next read takes it from the database.</summary>
        public void FlushTractQuote(TractQuote tractQuote)
        {
            RemoveFromMap(tractQuote);
        }

        /// <summary>Whether any of the tract quotes holds changes not saved.</summary>
        public bool HasChanges(IEnumerable<TractQuote> tractQuotes)
        {
            return (tractQuotes ?? Enumerable.Empty<TractQuote>()).Any(tractQuote => GetChanges(tractQuote).Any());
        }

        /// <summary>The database id of the tract master project's quote project; null where it has none.</summary>
        public long? GetTractQuoteProjectByMasterProjectId(long tractMasterProjectId)
        {
            return TractQuoteDAC.GetTractQuoteProjectByMasterProjectId(tractMasterProjectId);
        }

        /// <summary>The plan name and orientation of each structure of the project, by structure database id.</summary>
        public IDictionary<long, PlanInformation> GetOTPlanInformationByProjectsID(long projectsId)
        {
            return TractQuoteDAC.GetOTPlanInformationByProjectsID(projectsId);
        }

        /// <summary>The structure the structure is linked to by a link of that type; null where it has none.</summary>
        public long? GetLinkedStructureIdFromStructureId(long? structureId, StructureLinkType linkType)
        {
            return TractQuoteDAC.GetLinkedStructureIdFromStructureId(structureId, linkType);
        }

        /// <summary>The structures linked to the structure by links of that type.</summary>
        public List<long?> GetStructureIdsFromLinkedStructureId(long? linkedStructureId, StructureLinkType linkType)
        {
            return TractQuoteDAC.GetStructureIdsFromLinkedStructureId(linkedStructureId, linkType);
        }
    }
}
