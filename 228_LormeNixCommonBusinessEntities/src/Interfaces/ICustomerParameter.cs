/*
 * Carries a customer id and an array of contact ids, both settable.
 */
using System;
namespace LormeNix.Common.BusinessEntities.Interfaces
{
   public interface ICustomerParameter
   {
      Guid CustomerId
      {
         get;
         set;
      }
      Guid[] ContactIds
      {
         get;
         set;
      }
   }
}
