using System;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The tract quotes' manager, as the projects screens (part 182) and the Management report data provider (part 044) are handed it.
    /// </summary>
    public interface ITractQuoteManagerBC
    {
        List<BrokenRule> Insert(TractQuote entity);

        List<BrokenRule> Update(TractQuote entity);

        long? GetTractQuoteProjectByMasterProjectId(long tractMasterProjectId);

        /// <summary>The structure the structure is linked to by a link of that type (the Management report data provider, part 044, reads master structures by it).</summary>
        long? GetLinkedStructureIdFromStructureId(long? structureId, LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.StructureLinkType linkType);
    }
}
