/*
 * Gives access to an object's user defined values, its Guid id and a nullable database id.
 */
using System;
using System.Collections.Generic;


namespace LormeNix.Common.BusinessEntities.UserDefinedFields
{
   public interface IUserDefinedValuesAccessible
   {
      IList<UserDefinedValue> UserDefinedValues { get; }
      Guid Id { get; }
      Nullable<Int64> DatabaseId { get; }
   }
}
