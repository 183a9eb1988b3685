namespace LormeNix.Common.BusinessEntities.OperationsCostsManagement
{
   /// <summary>
   /// Percentage is 0 and the default. WorkUnits is 1.
   /// </summary>
   public enum MarkupCalculationMethod
   {
      Percentage,
      WorkUnits, //user-defined for labor coverage in manufacutring metrics
      // The method of a transaction service (part 179), appended.
      ApplyToCostAndMarkup,
      // No method chosen yet: a facility's new markup and discount rate types (part 135), appended.
      None,
      ExcludeWorkUnitsFromParentItem
   }
}
