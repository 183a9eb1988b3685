/*
 * Where a method attribute's value comes from; BusinessObjectMetadata is 0 and so the default.
 */
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.BusinessEntities.Methods
{
   [PersistentlySerializable]
   public enum AttributeSourceType
   {
      BusinessObjectMetadata,
      UserDefinedField,
      LaborWorkType
   }
}
