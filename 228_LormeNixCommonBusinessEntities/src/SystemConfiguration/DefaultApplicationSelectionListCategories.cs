namespace LormeNix.Common.BusinessEntities.SystemConfiguration
{
   /// <summary>
   /// The selection list categories every facility has (the import and export of the projects
   /// screens, part 182, reads its group, skill and set types from them), each numbered as the
   /// <see cref="ApplicationSelectionListCategoryType"/> it is, so that a cast between the two
   /// keeps the category.
   /// </summary>
   public enum DefaultApplicationSelectionListCategories
   {
      SetTypes = (int)ApplicationSelectionListCategoryType.SetType,
      Skills = (int)ApplicationSelectionListCategoryType.Skills,
      ProductionGroups = (int)ApplicationSelectionListCategoryType.ProductionGroupType,
      DeliveryGroups = (int)ApplicationSelectionListCategoryType.DeliveryGroupType
   }
}
