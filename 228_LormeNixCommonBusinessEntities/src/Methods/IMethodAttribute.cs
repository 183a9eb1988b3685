using System;

namespace LormeNix.Common.BusinessEntities.Methods
{
   /// <summary>
   /// The source type decides which of the nullable ids below apply.
   /// </summary>
   public interface IMethodAttribute
   {
      AttributeSourceType SourceType { get; set; }
      Guid? BusinessPropertyId { get; set; }  // These are set if the BusinessObject source type exists
      Guid? BusinessObjectId { get; set; }
   }
}
