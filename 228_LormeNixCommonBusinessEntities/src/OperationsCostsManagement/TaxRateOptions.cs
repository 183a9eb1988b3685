using System;

namespace LormeNix.Common.BusinessEntities.OperationsCostsManagement
{
   /// <summary>
   /// Flags with bit 0x01 unused. All equals 6, so it tests true for both options.
   /// </summary>
   [Flags]
   public enum TaxRateOptions
   {
      None  = 0x00,
      ApplyToGoods = 0x02,
      ApplyToServicesAndDelivery = 0x04,
      All = ApplyToGoods | ApplyToServicesAndDelivery,
   }
}
