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
      // The option that a simple tax rate group's types have (part 136), on the next free bit.
      Amount = 0x08,
   }
}
