/*
 * Settable ids of a facility, configuration blocks and selection lists, plus a business object
 * typed as any Enum with a 64-bit id.
 */
using System;
using System.Collections.Generic;


namespace LormeNix.Common.BusinessEntities.Interfaces
{
   public interface IBusinessLevelAssociatesParameter
   {
      Guid FacilityId { get; set; }
      Guid CostingBlocksId { get; set; }
      Guid CompaniesBlocksId { get; set; }
      Guid TransactionStatusConfigBlockId { get; set; }
      IList<Guid> SystemSelectionListIds { get; set; }
      Enum BusinessObjectType { get; set; }
      Int64 BusinessObjectdbId { get; set; }
   }
}
