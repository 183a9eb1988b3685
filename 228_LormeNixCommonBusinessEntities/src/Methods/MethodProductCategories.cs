using LormeNix.Foundation.Utilities.Serialization;
using System;


namespace LormeNix.Common.BusinessEntities.Methods
{
   /// <summary>
   /// Flags: categories combine by OR. For example, RoofTrusses | WallPanels is 5, and None is 0.
   /// </summary>
   [PersistentlySerializable]
   [Flags]
   public enum MethodProductCategories
   {
      None = 0,
      RoofTrusses = 1,
      FloorTrusses = 2,
      WallPanels = 4,
      Items = 8,
      Services = 16,
        // The name the methods screen (part 135) reads for items, and the categories it names that have
        // none above (appended bits).
        CustomerService = 32,
        Piece = 64
   }
}
