using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.BusinessEntities.Methods
{
   /// <summary>
   /// Values are implicit, so reordering members changes the stored numbers.
   /// </summary>
   [PersistentlySerializable]
   public enum MethodFunction
   {
      Majority,
      Sum,
      Average,
      Maximum,
      Minimum,
      Count,
      // The functions the methods screen (part 135) names; appended.
      Condition,
      Lookup
   }
}
