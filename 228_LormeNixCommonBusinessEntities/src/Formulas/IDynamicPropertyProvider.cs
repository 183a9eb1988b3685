/*
 * Exposes a sequence of DynamicPropertyData objects for dynamic properties.
 */
using System.Collections.Generic;

namespace LormeNix.Common.BusinessEntities.Formulas
{
   public interface IDynamicPropertyProvider
   {
      IEnumerable<DynamicPropertyData> PropertyData { get; }
   }
}
