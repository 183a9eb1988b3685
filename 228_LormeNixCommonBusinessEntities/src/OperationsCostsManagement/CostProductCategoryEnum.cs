using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.BusinessEntities.OperationsCostsManagement
{
   /// <summary>
   /// Implicit numbering starts at 0. It differs from MethodProductCategories, so values can't be
   /// cast across.
   /// </summary>
   [PersistentlySerializable]
   public enum CostProductCategoryEnum
   {
      RoofTrusses,
      FloorTrusses,
      WallPanels,
      ManufacturedItems,
      // The categories the costing screens (part 135) name; appended.
      Consumable,
      Material,
      Part,
      Stock,
      Production
   }
}
