using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.Interfaces;

namespace LormeNix.Management.ApplicationFramework.AssociateParameters
{
    /// <summary>
    /// The business level of an associates parameter: the facility, the costing, companies and
    /// transaction status blocks, the system selection list items and the owning business object,
    /// as the DACs of the associates read them.
    /// </summary>
    [Serializable]
    public class BusinessLevelAssociatesParameter : IBusinessLevelAssociatesParameter
    {
        public Guid FacilityId { get; set; }

        public Guid CostingBlocksId { get; set; }

        public Guid CompaniesBlocksId { get; set; }

        public Guid TransactionStatusConfigBlockId { get; set; }

        public IList<Guid> SystemSelectionListIds { get; set; }

        public Enum BusinessObjectType { get; set; }

        public long BusinessObjectdbId { get; set; }
    }
}
