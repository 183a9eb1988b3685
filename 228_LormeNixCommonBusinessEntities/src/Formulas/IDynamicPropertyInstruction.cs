/*
 * Names a dynamic property by a read-only Guid id and a settable name.
 */
using System;


namespace LormeNix.Common.BusinessEntities.Formulas
{
   public interface IDynamicPropertyInstruction
   {
      Guid PropertyId { get; }
      string PropertyName { get; set; }
   }
}
