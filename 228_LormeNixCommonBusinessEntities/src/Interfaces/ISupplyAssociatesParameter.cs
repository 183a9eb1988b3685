using System;

namespace LormeNix.Common.BusinessEntities.Interfaces
{
   /// <summary>
   /// Bundles the customer, business-level and calendar parameters for one supply owner type.
   /// </summary>
   public interface ISupplyAssociatesParameter
   {
      /// <summary>
      /// The type of Supply that owns the paramters
      /// </summary>
      Type OwnerType { get; }

      /// <summary>
      /// ICustomerParameter
      /// </summary>
      ICustomerParameter CustomerParameter { get; set; }

      /// <summary>
      /// IBusinessLevelAssociatesParameter
      /// </summary>
      IBusinessLevelAssociatesParameter BusinessLevelParameter { get; set; }

      /// <summary>
      /// ICalendarParameter
      /// </summary>
      ICalendarParameter CalendarParameter { get; set; }
   }
}
