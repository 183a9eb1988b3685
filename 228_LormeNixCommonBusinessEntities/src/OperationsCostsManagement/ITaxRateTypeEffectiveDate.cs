/*
 * One dated tax rate percentage, linked to its tax rate type through TaxRateTypeId.
 */
using System;

namespace LormeNix.Common.BusinessEntities.OperationsCostsManagement
{
   public interface ITaxRateTypeEffectiveDate
   {
      Guid Id { get; }
      DateTime EffectiveDate { get; set; }
      decimal RatePercent { get; set; }
      Guid TaxRateTypeId { get; set; }
   }
}
