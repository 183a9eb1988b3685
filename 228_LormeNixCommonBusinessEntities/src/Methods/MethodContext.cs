using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.BusinessEntities.Methods
{
   /// <summary>
   /// Values are implicit, 0 to 3, so inserting a member renumbers those after it.
   /// </summary>
   [PersistentlySerializable]
   public enum MethodContext
   {
      OrderTransaction,
      Structure,
      DeliveryGroup,
      ProductionGroup,
      // The contexts the methods screen (part 135) names; appended.
      Always,
      AlwaysSubItems
   }
}
