using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.BusinessEntities.OperationsCostsManagement
{
   /// <summary>
   /// Explicit numbers 0 to 2 must stay in step with any stored values.
   /// </summary>
   [PersistentlySerializable]
   public enum ProductCategoryEnum
   {
      RoofTrusses = 0,
      FloorTrusses = 1,
      WallPanels = 2,
      // The component walls that the production sort adapter (part 154) tells apart; appended.
      ComponentWall = 3,
      Beam,
      FactoryAssembled,
      FactoryProduced,
      Floor,
      FloorTruss,
      OpenWeb,
      Roof,
      RoofTruss,
      Software,
      Truss,
      TrussComponent,
      // Read by the Management report data provider (part 044), appended.
      GenericTruss,
      HipJack,
      Wall
   }
}
