/*
 * Computes a dynamic property's Result from its Guid id and a sequence of argument Results.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Common.BusinessEntities.Formulas
{
   public interface IDynamicPropertyCalculator
   {
      Result CalculateValue(Guid propertyId, IEnumerable<Result> arguments);
   }
}
