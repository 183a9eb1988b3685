/*
 * Creates the dynamic property providers, each yielding a sequence of DynamicPropertyData.
 */
using System.Collections.Generic;


namespace LormeNix.Common.BusinessEntities.Formulas
{
   public interface IDynamicPropertyProviderFactory
   {
      IEnumerable<IDynamicPropertyProvider> CreateDynamicPropertyProviders();
   }
}
